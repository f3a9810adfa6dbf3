/*
 * Code-behind for the multi-select items view; the constructor only loads the control's XAML.
 */
using System.Windows.Controls;
using Ac.Mui;

namespace EltaTo.CommonControls.LoadFamilies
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
