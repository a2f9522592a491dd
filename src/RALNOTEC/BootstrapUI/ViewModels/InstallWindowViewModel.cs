using System.Windows.Input;
using BrareTra.Common.WPF;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    /// <summary>
    /// View model of the wizard windows: the workflow with its current page and the commands of
    /// the Back, Next and Exit buttons.
    /// </summary>
    class InstallWindowViewModel : BaseViewModel
    {
        public InstallWindowViewModel(InstallWorkflow workflow)
        {
            Workflow = workflow;
            PreviousCommand = new RelayCommand(() => Workflow.MovePrevious());
            NextCommand = new RelayCommand(() => Workflow.MoveNext());
            ExitCommand = new RelayCommand(OnRequestClose);
        }

        public InstallWorkflow Workflow { get; private set; }

        public ICommand PreviousCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand ExitCommand { get; private set; }

        /// <summary>
        /// The window stays open while the current page forbids exit, as during the install.
        /// </summary>
        public override bool HandleWindowClosing()
        {
            return Workflow.CurrentPage.CanExit;
        }
    }
}
