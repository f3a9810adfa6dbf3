using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
  /// <summary>
  /// Interaction logic for TextBoxMappingView.xaml
  /// </summary>
  public partial class TextBoxMappingView : UserControl
  {
    /// <summary>
    /// Shows header labels, one entry row per item, and an add button.
    /// </summary>
    public TextBoxMappingView()
    {
      InitializeComponent();
    }
  }
}
