using System.Windows;
using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    /// <summary>
    /// Base of every wizard page: the step it stands for, the state of the wizard's buttons and
    /// the page's own validation.
    /// </summary>
    abstract class BaseWizardViewModel : BaseViewModel
    {
        protected InstallerConfig _installConfig;
        private IMessageBoxService _messageBoxService;

        bool _canMoveNext;
        bool _canMovePrevious = true;
        bool _showNext = true;
        bool _showPrevious = true;
        bool _canExit = true;
        bool _isBusy;
        string _nextLabel = Resources.Wizard.NextButton;
        string _exitLabel = Resources.Wizard.ExitButton;

        protected BaseWizardViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
        {
            _installConfig = installConfig;
            _messageBoxService = messageBoxService;
            // A page that has not been reached from another one has nowhere to go back to.
            PreviousStep = Step;
        }

        public abstract InstallWorkflowStep Step { get; }

        public InstallWorkflowStep PreviousStep { get; set; }

        public bool CanMoveNext
        {
            get { return _canMoveNext; }
            set { ChangeNotifyProperty(ref _canMoveNext, value, true); }
        }

        public bool CanMovePrevious
        {
            get { return _canMovePrevious; }
            set { ChangeNotifyProperty(ref _canMovePrevious, value, true); }
        }

        public bool ShowNext
        {
            get { return _showNext; }
            set { ChangeNotifyProperty(ref _showNext, value, true); }
        }

        public bool ShowPrevious
        {
            get { return _showPrevious; }
            set { ChangeNotifyProperty(ref _showPrevious, value, true); }
        }

        public bool CanExit
        {
            get { return _canExit; }
            set { ChangeNotifyProperty(ref _canExit, value, true); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { ChangeNotifyProperty(ref _isBusy, value, true); }
        }

        public string NextLabel
        {
            get { return _nextLabel; }
            set { ChangeNotifyProperty(ref _nextLabel, value, true); }
        }

        public string ExitLabel
        {
            get { return _exitLabel; }
            set { ChangeNotifyProperty(ref _exitLabel, value, true); }
        }

        /// <summary>
        /// Checks the page and stores its values in the config; the wizard moves on only when it
        /// returns true.
        /// </summary>
        public virtual bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Called each time the page is shown.
        /// </summary>
        public virtual void Refresh()
        {
        }

        protected MessageBoxResult ShowMessage(string message, MessageBoxButton buttons)
        {
            return _messageBoxService.ShowMessage(message, buttons);
        }
    }
}
