/*
 * Code-behind for a single mapping-entry view whose constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
  /// <summary>
  /// Interaction logic for TextBoxMappingEntryView.xaml
  /// </summary>
  public partial class TextBoxMappingEntryView : UserControl
  {
    public TextBoxMappingEntryView()
    {
      InitializeComponent();
    }
  }
}
