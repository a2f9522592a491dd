/*
 * Region step that offers a fixed list of three regions. When the user moves on, it writes the
 * chosen region's Id into the shared config.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Sockets;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class SelectRegionViewModel : BaseWizardViewModel
    {

        Region _region;
        ObservableCollection<Region> _regions = new ObservableCollection<Region>();

        public SelectRegionViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            NextLabel = Resources.Wizard.NextButton;
            CanMoveNext = true;

            // Id and Name hold the same text here; Id is the value that gets stored and matched
            // against the config.
            _regions.Add(new Region() { Id = "The Americas",Name = "The Americas"});
            _regions.Add(new Region() { Id = "Europe", Name = "Europe" });
            _regions.Add(new Region() { Id = "Australia", Name = "Australia" });

            // A stored region is restored by exact Id match. An empty value, or one that matches
            // none of the three (a different spelling, for example), falls through to the first
            // region.
            if (!String.IsNullOrEmpty(_installConfig.MFPRegion))
            {
                SelectedRegion = _regions.Where(r => r.Id == _installConfig.MFPRegion).FirstOrDefault();
            }

            if (SelectedRegion == null)
            {
                SelectedRegion = _regions[0];
            }

        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.SelectRegion;
            }
        }
        
        public Region SelectedRegion
        {
            get
            {
                return _region;
            }

            set
            {
                ChangeNotifyProperty(ref _region, value, true);
            }

        }

        public ObservableCollection<Region> Regions
        {
            get { return _regions; }
        }


        public override bool Validate()
        {
            // Validation never fails; it only copies the Id, so a selection is expected to be
            // present.
            _installConfig.MFPRegion = SelectedRegion.Id;

            return true;
        }

    }
}
