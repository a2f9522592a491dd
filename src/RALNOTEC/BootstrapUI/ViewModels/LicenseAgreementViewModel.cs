/*
 * Tracks the acceptance checkbox for the LicenseAgreement step and hides Previous on this page.
 */
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    /// <summary>
    /// First page of the install; Next is enabled only while the licence is accepted.
    /// </summary>
    class LicenseAgreementViewModel : BaseWizardViewModel
    {
        bool _licenseAccepted;

        public LicenseAgreementViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            ShowPrevious = false;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.LicenseAgreement;
            }
        }

        public bool LicenseAccepted
        {
            get { return _licenseAccepted; }

            set
            {
                // Notifies first, then mirrors the value into CanMoveNext, so unticking the box
                // disables Next again and ticking it enables Next.
                ChangeNotifyProperty(ref _licenseAccepted, value, true);
                CanMoveNext = value;
            }
        }
    }
}
