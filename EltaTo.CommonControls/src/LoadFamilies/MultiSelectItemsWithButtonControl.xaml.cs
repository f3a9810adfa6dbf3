/*
 * Code-behind for the multi-select items view with a button; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.LoadFamilies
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
