/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views
{
    public partial class GirderInsertPositionView : UserControl
    {
        
        public GirderInsertPositionView()
        {
            InitializeComponent();
        }
    }
}
