/*
 * Code-behind for the fixed-size filter set view; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControlFixedSize.xaml
    /// </summary>
    public partial class FilterSetUserControlFixedSize : UserControl
    {
        public FilterSetUserControlFixedSize()
        {
            InitializeComponent();
        }
    }
}
