/*
 * Shows the license text by loading an RTF file embedded in the assembly into the rich text box
 * when the control is loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrareTra.RALNOTEC.BootstrapUI.Views
{
    /// <summary>
    /// Interaction logic for LicenseAgreement.xaml
    /// </summary>
    public partial class LicenseAgreement : UserControl
    {
        public LicenseAgreement()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            using (System.IO.Stream rtfstream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("BrareTra.RALNOTEC.BootstrapUI.Resources.licenseagreement.rtf"))
            {
                // Loading through Selection replaces the current selection with the RTF content.
                rtfLicenseAgreement.Selection.Load(rtfstream, DataFormats.Rtf);
            }
        }
    }
}
