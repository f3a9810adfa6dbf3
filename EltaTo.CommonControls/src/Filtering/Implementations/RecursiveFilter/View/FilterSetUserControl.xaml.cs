/*
 * Code-behind for the filter set view; the constructor only loads the control's XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControl.xaml
    /// </summary>
    public partial class FilterSetUserControl : UserControl
    {
        public FilterSetUserControl()
        {
            InitializeComponent();
        }
    }
}
