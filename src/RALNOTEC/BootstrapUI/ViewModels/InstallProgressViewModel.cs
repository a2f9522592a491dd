/*
 * Wizard page that runs the install and reports on it. Refresh copies the wizard choices into
 * engine variables, subscribes to the engine's package and apply events, and asks the engine to
 * plan. The event handlers then update the step text. The apply-complete handler unsubscribes,
 * chooses between a restart prompt and a final status, and ends the busy state. The page shows no
 * Previous or Next button, and it cannot be exited while Executing is true.
 */
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class InstallProgressViewModel : BaseWizardViewModel
    {
        string _description;
        bool _executing = false;
        string _installStep;
        /// <summary>
        /// Id of the last package that finished. It is read after apply to pick the restart
        /// message.
        /// </summary>
        string _lastPackageId;
        BootstrapperApplication _bootstrap;
        
        public InstallProgressViewModel(InstallerConfig installConfig,BootstrapperApplication bootstrap, IMessageBoxService messageBoxService)
            : base(installConfig,messageBoxService)
        {
            this._bootstrap = bootstrap;

            this.CanMovePrevious = false;
            this.ShowPrevious = false;
            this.ShowNext = false;

            this.CanMoveNext = false;
            this.CanExit = false;

            ExitLabel = Resources.InstallProgress.UpdatingButtonText;

            Description = Resources.InstallProgress.DescriptionRunning;
            InstallStep = Resources.InstallProgress.InstallPreparing;
        }

        public override void Refresh()
        {
            // The flag guards against a second Refresh of this page planning again or subscribing
            // the handlers twice.
            if (!Executing)
            {
                Executing = true;
                RegisterProgressEvents();                
                // The wizard's choices reach the bundle's packages through the engine variables.
                _bootstrap.Engine.StringVariables["InstallFolder"] = _installConfig.InstallFolder;
                _bootstrap.Engine.StringVariables["PAClientUrl"] = _installConfig.ClientUrl;
                // The ports are held as ushort and convert implicitly to the engine's numeric
                // variable type.
                _bootstrap.Engine.NumericVariables["PAWebHttpPort"] = _installConfig.IISOptions.HttpPort;
                _bootstrap.Engine.NumericVariables["PAWebSslPort"] = _installConfig.IISOptions.SSLPort;
                _bootstrap.Engine.StringVariables["MFPRegion"] = _installConfig.MFPRegion;
                _bootstrap.Engine.StringVariables["ServerAddress"] = _installConfig.ServerAddress;
                // Planning is requested with the install action, and the handlers registered above
                // are already attached before any package starts.
                _bootstrap.Engine.Plan(LaunchAction.Install);
            }
        }

        public override InstallWorkflowStep Step
        {
            get { return InstallWorkflowStep.InstallProgress ; }
        }

        public  string InstallStep
        {
            get
            {
                return _installStep;
            }
            set
            {
                ChangeNotifyProperty(ref _installStep, value, true);
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                ChangeNotifyProperty(ref _description, value, true);
            }
        }

        public bool Executing
        {
            get
            {
                return _executing;
            }
            set
            {
                // Busy and exit are opposites: the exit button is disabled while the install
                // executes and enabled again when the apply handler clears this flag.
                this.IsBusy = value;
                this.CanExit = !value;
                ChangeNotifyProperty(ref _executing, value, true);
            }
        }

        private void DoExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // Only two package ids get their own text; any other package shows the clean-up text.
            if( e.PackageId == "WebInstaller" )
            {
                 InstallStep = Resources.InstallProgress.InstallingWeb;

            } else if( e.PackageId == "IISSetup")
            {
                InstallStep = Resources.InstallProgress.InstallingIIS;
            }
            else
            {
                InstallStep = Resources.InstallProgress.InstallCleaningUp;
            }
        }

        private void DoExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            // The step text is blanked between packages and the id is kept, so after apply
            // _lastPackageId names whichever package ran last.
            InstallStep = "";
            this._lastPackageId = e.PackageId;
        }

        private void DoApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            UnregisterProgressEvents();

            // A required or already started restart takes precedence over the status check. If the
            // web package ran last, the install is reported done; otherwise the options are stored
            // and the message says the install continues after the reboot.
            if (e.Restart == ApplyRestart.RestartRequired || e.Restart == ApplyRestart.RestartInitiated)
            {
                string mesg;
                if (_lastPackageId == "WebInstaller")
                {                    
                     mesg = Resources.InstallProgress.RebootAndDoneMesg;                    
                }
                else
                {
                     mesg = Resources.InstallProgress.RebootAndContinueMesg;
                     _installConfig.StoreOptions();
                }


                // Yes asks the engine to restart by setting the result, and No leaves the result
                // unchanged. In both cases the UI dispatcher is shut down and the status branch
                // below is skipped.
                if (ShowMessage(mesg, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    e.Result = Result.Restart;
                }
                this.Executing = false;
                InfiniteBootstrap.BootstrapperDispatcher.InvokeShutdown();
                return;
            }

            // A status of 0 means success and any other value shows the generic error text. Either
            // way, the exit button is relabelled as done.
            if (e.Status == 0)
            {
                this.Description = Resources.InstallProgress.DescriptionDoneGeneral;
            }
            else
            {
                Description = Resources.InstallProgress.UnexpectedError;
            }

            this.ExitLabel = Resources.InstallProgress.DoneButtonText;
            Executing = false;
        }
             


        private void RegisterProgressEvents()
        {
            _bootstrap.ExecutePackageBegin += DoExecutePackageBegin;
            _bootstrap.ExecutePackageComplete += DoExecutePackageComplete;
            _bootstrap.ApplyComplete += DoApplyComplete;
        }

        private void UnregisterProgressEvents()
        {
            _bootstrap.ExecutePackageBegin -= DoExecutePackageBegin;
            _bootstrap.ExecutePackageComplete -= DoExecutePackageComplete;
            _bootstrap.ApplyComplete -= DoApplyComplete;
        }


    }
}
