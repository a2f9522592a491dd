using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.Views;

namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// Upgrades a supported older bundle through the install wizard.
    /// </summary>
    class UpgradeStrategy : InstallStrategy
    {
        protected override BaseWindow CreateWindow()
        {
            return new UpgradeWindow();
        }
    }
}
