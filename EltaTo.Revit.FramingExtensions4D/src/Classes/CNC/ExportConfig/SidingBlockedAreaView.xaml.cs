namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
///     Interaction logic for SidingBlockedAreaView.xaml
/// </summary>
public partial class SidingBlockedAreaView
{
    /// <summary>
    /// Holds no logic of its own; the bound configuration comes from the DataContext.
    /// </summary>
    public SidingBlockedAreaView()
    {
        InitializeComponent();
    }
}
