using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
  /// <summary>
  /// Interaction logic for TwoTextBoxMappingTabItemView.xaml
  /// </summary>
  public partial class TwoTextBoxMappingTabItemView : UserControl
  {
    /// <summary>
    /// Tab content of a mapping list: the mapping view, bound to the tab's mapping view model.
    /// </summary>
    public TwoTextBoxMappingTabItemView()
    {
      InitializeComponent();
    }
  }
}
