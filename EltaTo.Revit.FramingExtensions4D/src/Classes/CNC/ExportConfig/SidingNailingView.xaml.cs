namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
///     Interaction logic for SidingNailingView.xaml
/// </summary>
public partial class SidingNailingView
{
    /// <summary>
    /// Holds no logic of its own; the nailers button reaches ShowFilteringCommand through a
    /// behavior trigger, the siding button binds its Command directly.
    /// </summary>
    public SidingNailingView()
    {
        InitializeComponent();
    }
}
