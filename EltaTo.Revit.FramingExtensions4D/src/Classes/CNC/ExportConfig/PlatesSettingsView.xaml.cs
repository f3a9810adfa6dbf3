/*
 * Code-behind for the plates settings view; the constructor loads its XAML layout and no further
 * logic is defined here.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for PlatesSettingsView.xaml
    /// </summary>
    public partial class PlatesSettingsView : UserControl
    {
        public PlatesSettingsView()
        {
            InitializeComponent();
        }
    }
}
