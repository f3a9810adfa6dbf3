/*
 * Code-behind for a multi-select user control with a combo box; construction only calls
 * InitializeComponent, with layout in XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsWithCombobox.xaml
    /// </summary>
    public partial class MultiSelectItemsWithCombobox : UserControl
    {
        public MultiSelectItemsWithCombobox()
        {
            InitializeComponent();
        }
    }
}
