namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
///     Interaction logic for SheetingTrimmingView.xaml
/// </summary>
public partial class SheetingTrimmingView
{
    /// <summary>
    /// Holds no logic of its own; the controls bind to whatever DataContext the host sets.
    /// </summary>
    public SheetingTrimmingView()
    {
        InitializeComponent();
    }
}
