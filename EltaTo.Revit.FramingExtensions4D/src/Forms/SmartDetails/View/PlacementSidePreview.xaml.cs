/*
 * Backs a user control whose constructor only builds the content defined in its XAML.
 */
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Interaction logic for PlacementSidePreview.xaml
/// </summary>
public partial class PlacementSidePreview : UserControl
{
  public PlacementSidePreview()
  {
    // Without this call the control would show none of its XAML-defined content.
    InitializeComponent();
  }
}
