/*
 * Code-behind for the measure rules control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingDimensioning.UI.Views;
public partial class MeasureRulesView : UserControl
{
    public MeasureRulesView()
    {
        InitializeComponent();
    }
}
