/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views
{
    /// <summary>
    /// Interaction logic for GirderSymbolSelectionView.xaml
    /// </summary>
    public partial class GirderSymbolSelectionView : UserControl
    {
        public GirderSymbolSelectionView()
        {
            this.InitializeComponent();
        }
    }
}
