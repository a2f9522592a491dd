namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// A newer version is installed: tells the user and exits.
    /// </summary>
    class DowngradeStrategy : BaseStrategy
    {
        public override void Run()
        {
            ShowMessageAndExit(Resources.Wizard.ErrorDowngrade);
        }
    }
}
