namespace BrareTra.Common.WPF
{
    using System;
    using System.Windows;

    /// <summary>
    /// Base class for all Windows in our Applications, using View (Window) Models
    /// </summary>
    public class BaseWindow : Window
    {
        public BaseWindow()
        {
            Loaded += Window_Loaded;
            Closing += Window_Closing;
        }

        /// <summary>
        /// Shows a modal window to get a return from.
        /// </summary>
        /// <typeparam name="V"></typeparam>
        /// <typeparam name="W"></typeparam>
        /// <param name="viewModel"></param>
        /// <param name="window"></param>
        /// <returns>True if the view model indicates that process was not canceled and should be treated as continuing.</returns>
        public bool ShowModalWindow<V, W>(V viewModel, W window)
            where V : BaseDialogViewModel
            where W : BaseWindow
        {
            // Initialize runs before the DataContext is set, so the model is ready before bindings
            // and HandleWindowLoaded see it.
            viewModel.Initialize();
            // Pass the view model into the DataContext of the window
            window.DataContext = viewModel;
            // Setting Owner keeps the dialog above this window.
            window.Owner = this;
            // Create delegates to watch for any request for the window to close
            EventHandler closer = null;
            // o is the view model that raised RequestClose.
            closer = (o, a) =>
            {
                // Setup delegates to receive window requests for closing
                var model = o as V;
                // DialogResult is set only on success; otherwise the close makes ShowDialog return
                // false.
                if (model.DialogSuccess)
                {
                    window.DialogResult = true;
                }
                window.Close();
            };

            viewModel.RequestClose += closer;
            // Blocks until the dialog window closes; its close handler goes with it.
            bool result = window.ShowDialog().Value;
            viewModel.RequestClose -= closer;
            return result;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IViewModelWindowsEventHandler aViewModel = DataContext as IViewModelWindowsEventHandler;
            if (aViewModel != null)
            {
                aViewModel.HandleWindowLoaded();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IViewModelWindowsEventHandler aViewModel = DataContext as IViewModelWindowsEventHandler;
            if (aViewModel != null)
            {
                // The close is cancelled whenever the view model returns false.
                e.Cancel = aViewModel.HandleWindowClosing() == false;
            }
        }
    }
}
