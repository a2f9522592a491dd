namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// A restart is pending: tells the user and exits.
    /// </summary>
    class RebootPendingStrategy : BaseStrategy
    {
        public override void Run()
        {
            ShowMessageAndExit(Resources.Wizard.ErrorRebootPending);
        }
    }
}
