/*
 * Code-behind for a multi-select list user control; construction only calls InitializeComponent,
 * and its layout lives in XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsControl.xaml
    /// </summary>
    public partial class MultiSelectItemsControl : UserControl
    {
        public MultiSelectItemsControl()
        {
            InitializeComponent();
        }
    }
}
