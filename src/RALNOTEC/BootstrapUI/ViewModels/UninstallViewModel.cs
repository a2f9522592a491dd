/*
 * Runs an uninstall without wizard pages. StartUninstall asks the engine to plan, the
 * plan-complete handler applies the plan, and the apply-complete handler offers a restart if one
 * is needed and then lets the window close.
 */
using System;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrareTra.Common.WPF;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class UninstallViewModel : BaseViewModel
    {
        bool _canExit = false;
        BootstrapperApplication _bootstrap;
        IMessageBoxService _messageBoxService;

        public UninstallViewModel(BootstrapperApplication bootstrap, IMessageBoxService messageBoxService)
        {
            this._bootstrap = bootstrap;
            // Subscribing here means the handlers are in place before StartUninstall can be
            // called; only the apply handler removes itself.
            _bootstrap.PlanComplete += DoPlanComplete;
            _bootstrap.ApplyComplete += DoApplyComplete;
            _messageBoxService = messageBoxService;
        }

        public void StartUninstall()
        {
            this._canExit = false;
            _bootstrap.Engine.Plan(LaunchAction.Uninstall);
        }

        public event EventHandler RequestExit;

        private void OnRequestExit()
        {
            if (_canExit )
            {
                if (RequestExit != null)
                    RequestExit(this, EventArgs.Empty);
            }
        }

        public override bool HandleWindowClosing()
        {
            // Reports false from StartUninstall until apply finishes, that is, while the uninstall
            // runs.
            return _canExit ;
        }

        private void DoApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            _bootstrap.ApplyComplete -= DoApplyComplete;

            if (e.Restart == ApplyRestart.RestartRequired || e.Restart == ApplyRestart.RestartInitiated)
            {
                if (_messageBoxService.ShowMessage(Resources.Uninstall.RebootDoneMesg, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    e.Result = Result.Restart;
                }
            }
            // Exit is allowed before the event is raised, because OnRequestExit raises nothing
            // while _canExit is false.
            _canExit = true;
            OnRequestExit();
        }

        private void DoPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // IntPtr.Zero passes no parent window handle to the engine.
            _bootstrap.Engine.Apply(IntPtr.Zero);    
        }
    }


     
}
