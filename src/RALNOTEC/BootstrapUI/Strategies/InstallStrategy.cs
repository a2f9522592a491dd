/*
 * Runs the install wizard by attaching a plan-complete handler to the bootstrapper, then building
 * the window and its view model on the dispatcher. Cleanup detaches the handler again. While the
 * strategy is attached, every plan that completes is applied at once, and closing the window ends
 * the run through Exit.
 */
using System;
using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using BrareTra.RALNOTEC.BootstrapUI.Views;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrareTra.RALNOTEC.BootstrapUI.Strategies
{
    /// <summary>
    /// Shows the install wizard. The progress page plans the install and this strategy applies
    /// the plan once it is complete.
    /// </summary>
    class InstallStrategy : BaseStrategy
    {
        public override void Run()
        {
            // Attached before the window exists, so a plan requested by any page already reaches
            // DoPlanComplete.
            _bootstrapper.PlanComplete += DoPlanComplete;

            OnDispatcher(() =>
            {
                BaseWindow window = CreateWindow();
                var viewModel = new InstallWindowViewModel(new InstallWorkflow(_installConfig, _bootstrapper, new MessageBoxService(window)));
                viewModel.RequestClose += (s, e) => window.Close();
                // Closing the window by any route, including RequestClose from the view model,
                // calls Exit.
                window.Closed += (s, e) => Exit();
                window.DataContext = viewModel;
                window.Show();
            });
        }

        public override void Cleanup()
        {
            _bootstrapper.PlanComplete -= DoPlanComplete;
        }

        protected virtual BaseWindow CreateWindow()
        {
            return new InstallWindow();
        }

        private void DoPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            _bootstrapper.Engine.Apply(IntPtr.Zero);
        }
    }
}
