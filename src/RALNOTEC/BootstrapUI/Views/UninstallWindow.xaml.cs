/*
 * Code-behind for the uninstall window; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using BrareTra.Common.WPF;
using System.Windows;
using System.Windows.Controls;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    /// <summary>
    /// Interaction logic for UninstallWindow.xaml
    /// </summary>
    public partial class UninstallWindow : BaseWindow
    {
        public UninstallWindow()
        {
            InitializeComponent();
        }
    }
}
