/*
 * Window whose code-behind adds window behaviour: dragging with the left mouse button, and wiring
 * the minimise and close buttons found in its template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    /// <summary>
    /// Interaction logic for InstallWindow.xaml
    /// </summary>
    public partial class InstallWindow : BaseWindow
    {
        public InstallWindow()
        {
            InitializeComponent();
            MouseLeftButtonDown += Window_MouseDown;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // The template is applied by the time content is rendered, so the buttons can be
            // looked up here. A template without them simply leaves them unwired.
            Button minButton =this.Template.FindName("btnWinMinimize", this) as Button;
            if (minButton != null)
            {
                minButton.Click+= (s,evt) => { this.WindowState = System.Windows.WindowState.Minimized; };
            }

            Button closeButton = this.Template.FindName("btnWinClose", this) as Button;
              if (closeButton != null)
            {
                closeButton.Click += (s, evt) => { this.Close(); };
            }

        }

        void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, hence the check.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove(); 
        }
    }
}
