/*
 * Tests the wizard workflow end to end through its Next and Previous commands: which pages an
 * install or modify run shows, when the IIS ports page appears, and how options stored for a
 * reboot resume a run at the progress page. Port tests hold real TCP listeners to make a port
 * busy, and FreePort finds ports that were free a moment earlier, so the results depend on the
 * live network stack. Next and Back return the step shown after each command.
 */
using System.Net;
using System.Net.Sockets;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace BrareTra.RALNOTEC.BootstrapUI.Tests
{
    public class WorkflowTests
    {
        static TcpListener Listen(int port)
        {
            // Binding IPAddress.Any makes the port busy on every interface; port 0 lets the system
            // choose a free one.
            var listener = new TcpListener(IPAddress.Any, port);
            listener.Start();
            return listener;
        }

        static ushort Port(TcpListener listener)
        {
            // LocalEndpoint gives the port actually bound, which is the system's choice when 0 was
            // requested.
            return (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static ushort FreePort()
        {
            // The listener is stopped before returning, so the port is free but not reserved.
            TcpListener listener = Listen(0);
            ushort port = Port(listener);
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The wizard window as InstallStrategy builds it, with no message service.
        /// </summary>
        static InstallWindowViewModel Wizard(InstallerConfig config, BootstrapperApplication bootstrapper = null)
        {
            return new InstallWindowViewModel(new InstallWorkflow(config, bootstrapper, null));
        }

        static InstallWorkflowStep Next(InstallWindowViewModel wizard)
        {
            wizard.NextCommand.Execute(null);
            return wizard.Workflow.CurrentPage.Step;
        }

        static InstallWorkflowStep Back(InstallWindowViewModel wizard)
        {
            wizard.PreviousCommand.Execute(null);
            return wizard.Workflow.CurrentPage.Step;
        }

        [Fact]
        public void FreshInstallWalksTheWizardAndBackAgain()
        {
            var config = new InstallerConfig { InstallFolder = @"C:\Program Files\BrareTra IUM DradeVio\" };
            // Free non-standard ports, so that no port clash shows the ports page on any machine.
            config.IISOptions.HttpPort = FreePort();
            config.IISOptions.SSLPort = FreePort();
            InstallWindowViewModel wizard = Wizard(config, new TestEngine().CreateBootstrapper());

            Assert.Equal(InstallWorkflowType.Install, wizard.Workflow.Type);
            Assert.Equal(InstallWorkflowStep.LicenseAgreement, wizard.Workflow.CurrentPage.Step);
            // Next on the licence page keeps the wizard there until the licence is accepted.
            Assert.Equal(InstallWorkflowStep.LicenseAgreement, Next(wizard));
            ((LicenseAgreementViewModel)wizard.Workflow.CurrentPage).LicenseAccepted = true;
            Assert.Equal(InstallWorkflowStep.Welcome, Next(wizard));
            Assert.Equal(InstallWorkflowStep.SelectInstallFolder, Next(wizard));
            ((SelectInstallFolderViewModel)wizard.Workflow.CurrentPage).InstallFolder = @"D:\Infinite\";
            // With both ports free the ports page is skipped, so the folder page leads straight to
            // the server address page.
            Assert.Equal(InstallWorkflowStep.SetServerIPAddress, Next(wizard));
            // Leaving the folder page has already copied the edited folder into the config through
            // Validate.
            Assert.Equal(@"D:\Infinite\", config.InstallFolder);
            Assert.Equal(InstallWorkflowStep.AskClientUrl, Next(wizard));

            Assert.Equal(InstallWorkflowStep.SetServerIPAddress, Back(wizard));
            Assert.Equal(InstallWorkflowStep.SelectInstallFolder, Back(wizard));
            Assert.Equal(InstallWorkflowStep.Welcome, Back(wizard));
            Assert.Equal(InstallWorkflowStep.LicenseAgreement, Back(wizard));
            // Back on the first page stays on it.
            Assert.Equal(InstallWorkflowStep.LicenseAgreement, Back(wizard));
        }

        [Fact]
        public void ModifyStartsOnTheModifySummaryAndAnExistingWebInstallIsNeverAskedForPorts()
        {
            TcpListener held = Listen(0);
            try
            {
                // With a previous config present, the workflow opens as a modify run on its
                // summary page.
                var config = new InstallerConfig { ExistingWebInstall = true };
                // The HTTP port is held busy, yet AskForHttpPorts still answers false because the
                // web install already exists.
                config.IISOptions.HttpPort = Port(held);
                config.PreviousConfig = config.Copy();

                InstallWindowViewModel wizard = Wizard(config);

                Assert.Equal(InstallWorkflowType.Modify, wizard.Workflow.Type);
                Assert.Equal(InstallWorkflowStep.ModifyInstallSummary, wizard.Workflow.CurrentPage.Step);
                Assert.False(config.AskForHttpPorts());
                Assert.Equal(Resources.ModifyInstallSummary.Instructions, ((ModifyInstallSummaryViewModel)wizard.Workflow.CurrentPage).Instructions);
            }
            finally
            {
                held.Stop();
            }
        }

        [Fact]
        public void AHeldNonStandardPortIsAskedForOnInstallAndModify()
        {
            TcpListener held = Listen(0);
            try
            {
                var config = new InstallerConfig { InstallFolder = @"C:\Infinite\" };
                ushort heldPort = Port(held);
                config.IISOptions.HttpPort = heldPort;
                config.IISOptions.SSLPort = FreePort();

                Assert.True(config.AskForHttpPorts());
                // A busy non-standard port is asked for rather than moved, so the config keeps it.
                Assert.Equal(heldPort, config.IISOptions.HttpPort);

                InstallWindowViewModel install = Wizard(config);
                ((LicenseAgreementViewModel)install.Workflow.CurrentPage).LicenseAccepted = true;
                Next(install);
                Next(install);
                // After the licence, welcome and folder pages, the busy port brings up the ports
                // page.
                Assert.Equal(InstallWorkflowStep.SetHTTPPorts, Next(install));

                // Copying the config into PreviousConfig turns the same config into a modify run,
                // which opens straight on the ports page.
                config.PreviousConfig = config.Copy();
                Assert.Equal(InstallWorkflowStep.SetHTTPPorts, Wizard(config).Workflow.CurrentPage.Step);
            }
            finally
            {
                held.Stop();
            }
        }

        [Fact]
        public void AHeldStandardPortMovesToTheFallbackPortsFirst()
        {
            TcpListener held = null;
            try
            {
                // Holding port 80 forces the standard-port case; if port 80 is already held, the
                // case arises anyway.
                held = Listen(80);
            }
            catch (SocketException)
            {
                // Port 80 is already held on this machine.
            }
            try
            {
                var config = new InstallerConfig();
                // The config moves to the fallback pair 6320 and 6321 first and asks for ports
                // only when those are busy too, so the expected answer is whether that pair is
                // busy.
                bool fallbackHeld = new IISOptions { HttpPort = 6320, SSLPort = 6321 }.CheckPortsInUse();

                Assert.Equal(fallbackHeld, config.AskForHttpPorts());
                Assert.Equal(6320, config.IISOptions.HttpPort);
                Assert.Equal(6321, config.IISOptions.SSLPort);
            }
            finally
            {
                held?.Stop();
            }
        }

        [Fact]
        public void OptionsSavedForARebootAreRestoredOnceAndTheResumedRunGoesStraightToProgress()
        {
            var saved = new InstallerConfig
            {
                InstallFolder = @"D:\Infinite\",
                ClientUrl = "https://clients.example.test/Services",
                MFPRegion = "Australia",
                UseServerHostName = false,
                ServerAddress = "192.0.2.20"
            };
            saved.IISOptions.HttpPort = 6320;
            saved.IISOptions.SSLPort = 6321;
            // Stored options are deleted first so that the restore reads only what this test
            // stores.
            saved.DeleteOptions();
            saved.StoreOptions();

            var restored = new InstallerConfig();
            // The restore finds stored options and sets RebootResume; a second restore finds none,
            // which shows the first restore consumes them.
            restored.RestoreOptions();

            Assert.True(restored.RebootResume);
            Assert.Equal(@"D:\Infinite\", restored.InstallFolder);
            Assert.Equal("https://clients.example.test/Services", restored.ClientUrl);
            Assert.Equal("Australia", restored.MFPRegion);
            Assert.False(restored.UseServerHostName);
            Assert.Equal("192.0.2.20", restored.ServerAddress);
            Assert.Equal(6320, restored.IISOptions.HttpPort);
            Assert.Equal(6321, restored.IISOptions.SSLPort);

            var again = new InstallerConfig();
            again.RestoreOptions();
            Assert.False(again.RebootResume);

            var engine = new TestEngine();
            InstallWindowViewModel wizard = Wizard(restored, engine.CreateBootstrapper());
            // A resumed run skips the wizard pages, opens on progress and plans the install at
            // once with the restored values.
            Assert.Equal(InstallWorkflowStep.InstallProgress, wizard.Workflow.CurrentPage.Step);
            Assert.Equal(LaunchAction.Install, Assert.Single(engine.Plans));
            Assert.Equal("192.0.2.20", engine.Strings["ServerAddress"]);
            // HandleWindowClosing answers false while that install runs.
            Assert.False(wizard.HandleWindowClosing());
        }
    }
}
