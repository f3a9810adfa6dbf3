/*
 * Code-behind for a WPF user control whose layout and bindings live in its XAML; construction only
 * calls InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiItemSelectModifyUpdateDelete.xaml
    /// </summary>
    public partial class MultiItemSelectModifyUpdateDelete : UserControl
    {
        public MultiItemSelectModifyUpdateDelete()
        {
            InitializeComponent();
        }
    }
}
