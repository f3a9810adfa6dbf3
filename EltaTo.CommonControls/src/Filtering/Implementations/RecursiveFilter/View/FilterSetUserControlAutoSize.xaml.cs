/*
 * Code-behind for the auto-sized filter set view; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterSetUserControlAutoSize.xaml
    /// </summary>
    public partial class FilterSetUserControlAutoSize : UserControl
    {
        public FilterSetUserControlAutoSize()
        {
            InitializeComponent();
        }
    }
}
