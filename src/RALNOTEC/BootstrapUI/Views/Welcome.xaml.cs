using System.Windows;
using System.Windows.Controls;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : UserControl
    {
        /// <summary>
        /// Welcome page of the wizard; all content comes from its XAML.
        /// </summary>
        public Welcome()
        {
            InitializeComponent();
        }
    }
}
