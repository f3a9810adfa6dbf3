/*
 * Code-behind for the rule editor view; the constructor only loads the control's XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.View
{
    /// <summary>
    /// Interaction logic for FilterRuleUserControl.xaml
    /// </summary>
    public partial class FilterRuleUserControl : UserControl
    {
        public FilterRuleUserControl()
        {
            InitializeComponent();
        }
    }
}
