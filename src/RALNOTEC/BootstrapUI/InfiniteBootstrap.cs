using System;
using System.IO;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrareTra.RALNOTEC.BootstrapUI.Strategies;

[assembly: BootstrapperApplication(typeof(BrareTra.RALNOTEC.BootstrapUI.InfiniteBootstrap))]

namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// This is our main bootstrapper, handles kicking off our UI and running the installation.
    /// </summary>
    public class InfiniteBootstrap : BootstrapperApplication
    {
        /// <summary>
        /// Burn bootstrapper entry point: runs detection, picks a strategy from what was found and
        /// runs it on the dispatcher thread.
        /// </summary>
        private BaseStrategy _strategy;
        private bool _isDowngrade;
        private bool _isUpgrade;
        private bool _noUpgrade;

        #region Variables and Properties

        public static Dispatcher BootstrapperDispatcher { get; private set; }

        private InstallerConfig _installConfig;

        #endregion

        #region Overrides

        protected override void Run()
        {
            this.Engine.Log(LogLevel.Verbose, "Launching Infinite Bootstrap UX");

            // Get the UI thread's dispatcher for any future Invoke calls
            BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

            _installConfig = new InstallerConfig();


            // Handlers are attached before Detect so the related-bundle results are caught; the
            // detect handlers are removed once detection completes.
            this.DetectRelatedBundle += DoDetectRelatedBundle;
            this.DetectComplete += DoDetectComplete;
            this.ResolveSource += DoResolveSource;

            // Delete our options store record unless we are resuming after a reboot,
            // in which case the options are restored first.
            if (this.Command.Resume != ResumeType.Reboot)
            {
                _installConfig.DeleteOptions();
            }

            this.Engine.Detect();

            // Blocks until the UI dispatcher is shut down; cleanup and Quit run only afterwards.
            Dispatcher.Run();

            // Kill any worker threads/prerequisite cleanup
            if (_strategy != null)
            {
                _strategy.Cleanup();
                _strategy = null;
            }

            // Have a safety in place, just in case we didn't exit during our normal process.
            this.Engine.Quit(0);
        }

        #endregion

        #region Private Methods

        private void RunStrategy()
        {
            // A pending reboot takes priority over every other action.
            if (this.Command.Resume != ResumeType.RebootPending )
            {
                // Order matters: uninstall, then downgrade, upgrade, unsupported upgrade, and
                // plain install only when none of these apply.
                if (Command.Action == LaunchAction.Uninstall)
                {
                    _strategy = new UninstallStrategy();
                }
                else if (_isDowngrade)
                {
                    _strategy = new DowngradeStrategy();
                }
                else if (_isUpgrade)
                {
                    _strategy = new UpgradeStrategy();
                }
                else if (_noUpgrade)
                {
                    _strategy = new DisallowUpgradeStrategy();
                }
                else
                {
                    _strategy = new InstallStrategy();

                    if (Command.Resume == ResumeType.Reboot)
                    {
                        // Saved options are restored only on the plain install path, after
                        // detection has filled in the defaults they overwrite.
                        _installConfig.RestoreOptions();
                    }
                }
            }
            else
            {
                _strategy = new RebootPendingStrategy();
            }

            _strategy.Initialize(this, _installConfig);

            // Run Install Strategy
            _strategy.Run();
        }

        #endregion

        #region Events

        private void DoDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // A related bundle that is a downgrade blocks the install
            if (e.Operation == RelatedOperation.Downgrade)
            {
                _isDowngrade = true;
            }
            // If this is an upgrade make sure the product we're upgrading
            // is supported... otherwise, block the upgrade
            else
            {
                // Related bundles older than 7.1.7 cannot be upgraded, e.g. 7.1.6 sets _noUpgrade
                // and 7.1.7 sets _isUpgrade.
                if (e.Version < new Version("7.1.7"))
                {
                    _noUpgrade = true;
                }
                else
                {
                    _isUpgrade = true;
                }
            }
        }

        private void DoDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            this.DetectRelatedBundle -= DoDetectRelatedBundle;
            this.DetectComplete -= DoDetectComplete;

            // The default folder is Program Files joined with the product folder, and an existing
            // install folder replaces it.
            _installConfig.InstallFolder = Path.Combine(this.Engine.StringVariables["ProgramFilesFolder"], _installConfig.DefaultProductFolder);

            if (this.Engine.StringVariables.Contains("PAExistingInstallDir") == true)
            {
                _installConfig.InstallFolder = this.Engine.StringVariables["PAExistingInstallDir"];
                _installConfig.ExistingInstallFolder = true;
            }

            if (this.Engine.StringVariables.Contains("PAClientUrl") == true)
            {
                _installConfig.ClientUrl = this.Engine.StringVariables["PAClientUrl"];
            }

            if (this.Engine.NumericVariables.Contains("PAWebHttpPort") == true)
            {
                // Finding either web port variable marks an existing web install, which stops the
                // ports question later on.
                _installConfig.ExistingWebInstall = true;
                _installConfig.IISOptions.HttpPort = (ushort)this.Engine.NumericVariables["PAWebHttpPort"];
            }

            if (this.Engine.NumericVariables.Contains("PAWebSslPort") == true)
            {
                _installConfig.ExistingWebInstall = true;
                _installConfig.IISOptions.SSLPort = (ushort)this.Engine.NumericVariables["PAWebSslPort"];
            }

            if (this.Engine.NumericVariables.Contains("IISInstalled") == true)
            {
                _installConfig.IISOptions.IISInstalled = (this.Engine.NumericVariables["IISInstalled"] == 1);
            }

            // Store the current settings of the package found on the system as the previous configuration.
            if (this.Engine.NumericVariables["WixBundleInstalled"] == 1)
            {
                // The snapshot is taken after the detected values are filled in, so PreviousConfig
                // holds the installed settings and this also switches the wizard to modify.
                _installConfig.PreviousConfig = _installConfig.Copy();
            }

            RunStrategy();
        }

        private void DoResolveSource(object sender, ResolveSourceEventArgs e)
        {
            Engine.Log(LogLevel.Verbose, string.Format("Resolving payload: {0}, package/container id: {1}", e.PayloadId, e.PackageOrContainerId));

            // If the payload/container is attached then point the engine at the original bundle executable
            // as the local source and retry.
            if (e.PackageOrContainerId == "WixAttachedContainer")
            {
                string mainExecutable = Engine.StringVariables["WixBundleOriginalSource"];
                Engine.Log(LogLevel.Verbose, string.Format("Setting local source for installer to: {0}", mainExecutable));

                // Attached payloads are read from the original bundle executable, and Retry makes
                // the engine look there again.
                Engine.SetLocalSource(e.PackageOrContainerId, e.PayloadId, mainExecutable);
                e.Result = Result.Retry;
            }
        }

        #endregion
    }
}
