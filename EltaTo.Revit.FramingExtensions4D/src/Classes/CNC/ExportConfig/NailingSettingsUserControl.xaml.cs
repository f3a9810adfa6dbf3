/*
 * Code-behind for the nailing settings user control; the constructor only loads its XAML layout,
 * and no other logic lives here.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for NailingSettingsUserControl.xaml
    /// </summary>
    public partial class NailingSettingsUserControl : UserControl
    {
        public NailingSettingsUserControl()
        {
            InitializeComponent();
        }
    }
}
