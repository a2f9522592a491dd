/*
 * Code-behind for the install folder page; it only initialises the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    /// <summary>
    /// Interaction logic for SelectInstallFolder.xaml
    /// </summary>
    public partial class SelectInstallFolder : UserControl
    {
        public SelectInstallFolder()
        {
            InitializeComponent();
        }
    }
}
