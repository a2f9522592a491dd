/*
 * Welcome page reporting the Welcome step; it collects nothing, so Next is enabled from
 * construction and there is no Validate override.
 */
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    /// <summary>
    /// Welcome page; it only lets the user move on.
    /// </summary>
    class WelcomeViewModel : BaseWizardViewModel
    {
        public WelcomeViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            CanMoveNext = true;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.Welcome;
            }
        }
    }
}
