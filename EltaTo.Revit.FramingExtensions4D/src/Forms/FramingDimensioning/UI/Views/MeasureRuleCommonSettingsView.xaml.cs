/*
 * User control built from XAML whose OrderedMeasureDetails element is made both a drag source and
 * a drop target through GongSolutions drag-and-drop after the XAML loads.
 */
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

/// <summary>
///     Interaction logic for MeasureRuleCommonSettingsView.xaml
/// </summary>
public partial class MeasureRuleCommonSettingsView : UserControl
{
    public MeasureRuleCommonSettingsView()
    {
        InitializeComponent();

        DragDrop.SetIsDragSource(OrderedMeasureDetails, true);
        DragDrop.SetIsDropTarget(OrderedMeasureDetails, true);
    }
}
