/*
 * Code-behind for the pads nailing view; its constructor loads the XAML layout and the class holds
 * no other logic.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for PadsNailingView.xaml
    /// </summary>
    public partial class PadsNailingView : UserControl
    {
        public PadsNailingView()
        {
            InitializeComponent();
        }
    }
}
