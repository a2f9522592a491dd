namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// The installed version is too old to be upgraded: tells the user and exits.
    /// </summary>
    class DisallowUpgradeStrategy : BaseStrategy
    {
        public override void Run()
        {
            ShowMessageAndExit(Resources.Wizard.ErrorDisallowUpgrade);
        }
    }
}
