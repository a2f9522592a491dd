using System.Windows;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using BrareTra.RALNOTEC.BootstrapUI.Views;

namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// Asks whether to uninstall, then shows the uninstall window until the engine has applied
    /// the uninstall.
    /// </summary>
    class UninstallStrategy : BaseStrategy
    {
        public override void Run()
        {
            OnDispatcher(() =>
            {
                if (new MessageBoxService().ShowMessage(Resources.Wizard.AskUninstall, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    Exit();
                    return;
                }

                var window = new UninstallWindow();
                var viewModel = new UninstallViewModel(_bootstrapper, new MessageBoxService(window));
                // RequestExit is raised on Burn's thread.
                viewModel.RequestExit += (s, e) => window.Dispatcher.Invoke(() => window.Close());
                window.Closed += (s, e) => Exit();
                window.DataContext = viewModel;
                window.Show();

                viewModel.StartUninstall();
            });
        }
    }
}
