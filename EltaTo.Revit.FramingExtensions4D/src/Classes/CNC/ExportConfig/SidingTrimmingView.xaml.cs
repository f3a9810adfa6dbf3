namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
///     Interaction logic for SidingTrimmingView.xaml
/// </summary>
public partial class SidingTrimmingView
{
    /// <summary>
    /// Holds no logic of its own; the layout is an empty grid.
    /// </summary>
    public SidingTrimmingView()
    {
        InitializeComponent();
    }
}
