/*
 * Summary page that shows instruction text and an activities list, with its Next and Previous
 * buttons hidden. It reads no values from the installer config.
 */
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using System.Collections.ObjectModel;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class ModifyInstallSummaryViewModel : BaseWizardViewModel
    {
        string _instructions;
        public ModifyInstallSummaryViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            this.ModifyActivities = new ObservableCollection<string>();
            this.ShowNext = false;
            this.ShowPrevious = false;
            _instructions = Resources.ModifyInstallSummary.Instructions;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.ModifyInstallSummary;
            }
        }

        public string Instructions
        {
            get
            {
                return _instructions;
            }
            set
            {
                ChangeNotifyProperty(ref _instructions ,value,true);
            }
        }

        public override void Refresh()
        {
            // Each Refresh empties the list and reloads the instructions from resources, so any
            // text set through the Instructions property lasts only until the next Refresh.
            ModifyActivities.Clear();

            Instructions = Resources.ModifyInstallSummary.Instructions;
        }

        public ObservableCollection<string> ModifyActivities { get; private set; }
   }
}
