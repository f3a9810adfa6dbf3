/*
 * Code-behind for the report window. Its only handler closes the window when the button is
 * clicked.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for ValidatorReport.xaml
    /// </summary>
    public partial class ValidatorReport
    {
        public ValidatorReport()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
