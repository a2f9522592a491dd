/*
 * Tests single wizard pages against a plain InstallerConfig, without the workflow: browsing for
 * the install folder, choosing the server address, picking the region and building the summary.
 * Each test builds a page from a config, drives it through properties, commands, Validate or
 * Refresh, and checks what is shown or written back to the config. FolderDialog implements
 * ISelectFolder by recording where it was opened and returning a fixed folder.
 */
using System;
using System.Linq;
using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using Xunit;

namespace BrareTra.RALNOTEC.BootstrapUI.Tests
{
    public class PageTests
    {
        class FolderDialog : ISelectFolder
        {
            /// <summary>
            /// Whether ShowDialog reports a choice; false acts as a cancel.
            /// </summary>
            public bool Choose;
            /// <summary>
            /// Stays null until the dialog is shown, which lets a test tell that it was never
            /// opened.
            /// </summary>
            public string StartPath;

            public bool ShowDialog(string startPath = "", string description = "")
            {
                StartPath = startPath;
                return Choose;
            }

            public string SelectedFolder { get { return @"E:\Chosen\"; } }
        }

        [Fact]
        public void InstallFolderIsBrowsedFromTheCurrentFolderUnlessItIsAnExistingInstall()
        {
            var config = new InstallerConfig { InstallFolder = @"C:\Infinite\" };
            var dialog = new FolderDialog();
            var page = new SelectInstallFolderViewModel(config, dialog, null);

            // A cancelled browse: the dialog opens at the current folder and the folder is
            // unchanged.
            page.BrowseCommand.Execute(null);
            Assert.Equal(@"C:\Infinite\", dialog.StartPath);
            Assert.Equal(@"C:\Infinite\", page.InstallFolder);

            dialog.Choose = true;
            page.BrowseCommand.Execute(null);
            Assert.Equal(@"E:\Chosen\", page.InstallFolder);

            var existing = new InstallerConfig { InstallFolder = @"C:\Infinite\", ExistingInstallFolder = true };
            var existingDialog = new FolderDialog { Choose = true };
            var existingPage = new SelectInstallFolderViewModel(existing, existingDialog, null);
            // With an existing install folder the command still runs but opens no dialog, so
            // StartPath stays null even though Choose is true.
            Assert.False(existingPage.CanBrowse);
            existingPage.BrowseCommand.Execute(null);
            Assert.Null(existingDialog.StartPath);
            Assert.Equal(@"C:\Infinite\", existingPage.InstallFolder);
        }

        [Fact]
        public void ServerAddressIsTheHostNameOrTheChosenAdapterAddress()
        {
            var config = new InstallerConfig();
            var page = new SetServerIPAddressViewModel(config, null);
            // At construction the first listed adapter is selected, or null when there is none.
            Assert.Same(page.Adapters.FirstOrDefault(), page.SelectedAdapter);

            // By default the host name is used: Validate sets UseServerHostName and stores the
            // machine name.
            Assert.True(page.Validate());
            Assert.True(config.UseServerHostName);
            Assert.Equal(Environment.MachineName, config.ServerAddress);

            page.UseIPAddress = true;
            page.SelectedAdapter = new IPNetworkAdapter { IPAddress = "192.0.2.30", Description = "192.0.2.30 (eth1)" };
            Assert.True(page.Validate());
            Assert.False(config.UseServerHostName);
            Assert.Equal("192.0.2.30", config.ServerAddress);

            var stored = new InstallerConfig { ServerAddress = Environment.MachineName };
            var storedPage = new SetServerIPAddressViewModel(stored, null);
            storedPage.UseIPAddress = true;
            // A stored host name matches no adapter, so switching to an IP address leaves none
            // selected; Validate then fails and the stored address is kept.
            Assert.Null(storedPage.SelectedAdapter);
            Assert.False(storedPage.Validate());
            Assert.Equal(Environment.MachineName, stored.ServerAddress);
        }

        [Fact]
        public void AStoredRegionIsKeptAndAnUnknownOneFallsBackToTheFirst()
        {
            var config = new InstallerConfig { MFPRegion = "Europe" };
            Assert.Equal("Europe", new SelectRegionViewModel(config, null).SelectedRegion.Id);

            config.MFPRegion = "Antarctica";
            var page = new SelectRegionViewModel(config, null);
            // A region not in the list falls back to the first region, and Validate writes that
            // region back into the config.
            Assert.Equal("The Americas", page.SelectedRegion.Id);
            Assert.True(page.Validate());
            Assert.Equal("The Americas", config.MFPRegion);
        }

        [Fact]
        public void SummaryListsIisPortsRegionAndServerAddressInOrder()
        {
            var config = new InstallerConfig { MFPRegion = "Europe", ServerAddress = "SERVER1" };
            config.IISOptions.HttpPort = 8080;
            config.IISOptions.SSLPort = 8443;
            var page = new InstallSummaryViewModel(config, null);

            // Refreshed twice, yet the list holds exactly four entries, so Refresh rebuilds the
            // list rather than appending to it.
            page.Refresh();
            page.Refresh();

            Assert.Equal(new[]
            {
                Resources.InstallSummary.UseFullIIS,
                string.Format(Resources.InstallSummary.IISPortsFormat, 8080, 8443),
                string.Format(Resources.InstallSummary.RegionFormat, "Europe"),
                string.Format(Resources.InstallSummary.ServerAddressFormat, "SERVER1")
            }, page.InstallActivities);
        }
    }
}
