using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.FilteringViews;

/// <summary>
///     Interaction logic for ThreeFiltersControlView.xaml
/// </summary>
public partial class ThreeFiltersControlView : UserControl
{
    /// <summary>
    /// Hosts only an empty grid; there is no filtering logic in this code-behind.
    /// </summary>
    public ThreeFiltersControlView()
    {
        InitializeComponent();
    }
}
