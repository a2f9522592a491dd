/*
 * Code-behind that only initialises the window's XAML content; any further behaviour comes from
 * BaseWindow or the markup.
 */
using BrareTra.Common.WPF;
using System.Windows;
using System.Windows.Controls;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    public partial class UpgradeWindow : BaseWindow
    {
        public UpgradeWindow()
        {
            InitializeComponent();
        }
    }
}
