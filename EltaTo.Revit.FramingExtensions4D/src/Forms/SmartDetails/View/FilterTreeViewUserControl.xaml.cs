/*
 * Code-behind for a filter tree-view user control; its constructor only loads the content defined
 * in XAML.
 */
using System.Windows.Controls;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Interaction logic for FilterTreeViewUserControl.xaml
/// </summary>
public partial class FilterTreeViewUserControl : UserControl
{
  public FilterTreeViewUserControl()
  {
    InitializeComponent();
  }
}
