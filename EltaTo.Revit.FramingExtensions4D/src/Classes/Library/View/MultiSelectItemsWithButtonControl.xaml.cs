/*
 * Code-behind for a multi-select user control with a button; construction only calls
 * InitializeComponent, and its layout lives in XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectItemsWithButtonControl.xaml
    /// </summary>
    public partial class MultiSelectItemsWithButtonControl : UserControl
    {
        public MultiSelectItemsWithButtonControl()
        {
            InitializeComponent();
        }
    }
}
