/*
 * User control code-behind whose constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public partial class SplitSettingsView : UserControl
    {
        public SplitSettingsView()
        {
            InitializeComponent();
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
