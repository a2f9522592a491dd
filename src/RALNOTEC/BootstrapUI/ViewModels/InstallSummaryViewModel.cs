/*
 * Read-only summary page listing the settings the install will use, drawn from the shared
 * installer config. Its Next button carries the install label.
 */
using System;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using System.Collections.ObjectModel;
 
namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class InstallSummaryViewModel : BaseWizardViewModel
    {
        
        public InstallSummaryViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            InstallActivities = new ObservableCollection<String>();
            NextLabel = Resources.Wizard.InstallButton;
            CanMoveNext = true;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.InstallSummary;
            }
        }

        public string InstallingTo
        {
            get
            {
                return _installConfig.InstallFolder;
            }
        }

        public override void Refresh()
        {
            // The list is rebuilt from the config on every Refresh. Clearing it first keeps
            // repeated visits from piling up entries, so it always holds four lines: IIS use,
            // ports, region and server address.
            InstallActivities.Clear();
            InstallActivities.Add(Resources.InstallSummary.UseFullIIS );

            // The HTTP port fills format argument 0 and the SSL port fills argument 1.
            InstallActivities.Add(String.Format(Resources.InstallSummary.IISPortsFormat,
                                           _installConfig.IISOptions.HttpPort,
                                           _installConfig.IISOptions.SSLPort));

            InstallActivities.Add(String.Format(Resources.InstallSummary.RegionFormat,
                                               _installConfig.MFPRegion));

            InstallActivities.Add(String.Format(Resources.InstallSummary.ServerAddressFormat,
                                                _installConfig.ServerAddress));
        }

        public ObservableCollection<string> InstallActivities
        {
            get;
            private set;
        }
    }
}
