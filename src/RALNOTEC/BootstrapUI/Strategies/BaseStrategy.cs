using System;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// What the bootstrapper does once detection is complete. Run is called on Burn's thread, so
    /// the user interface is made on InfiniteBootstrap.BootstrapperDispatcher; shutting that
    /// dispatcher down lets InfiniteBootstrap.Run clean up and quit.
    /// </summary>
    abstract class BaseStrategy
    {
        protected BootstrapperApplication _bootstrapper;
        protected InstallerConfig _installConfig;

        public void Initialize(BootstrapperApplication bootstrapper, InstallerConfig installConfig)
        {
            _bootstrapper = bootstrapper;
            _installConfig = installConfig;
        }

        public abstract void Run();

        /// <summary>
        /// Releases what the strategy subscribed to.
        /// </summary>
        public virtual void Cleanup()
        {
        }

        protected static void OnDispatcher(Action action)
        {
            InfiniteBootstrap.BootstrapperDispatcher.Invoke(action);
        }

        protected static void Exit()
        {
            InfiniteBootstrap.BootstrapperDispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Shows why the bootstrapper cannot go on, then exits.
        /// </summary>
        protected static void ShowMessageAndExit(string message)
        {
            OnDispatcher(() =>
            {
                new MessageBoxService().ShowMessage(message);
                Exit();
            });
        }
    }
}
