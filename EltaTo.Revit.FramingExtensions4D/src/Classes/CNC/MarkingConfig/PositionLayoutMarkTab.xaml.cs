using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

/// <summary>
/// Interaction logic for PositionLayoutMarkTab.xaml
/// </summary>
public partial class PositionLayoutMarkTab : UserControl
{
    /// <summary>
    /// Loads the XAML layout; the view has no code-behind logic.
    /// </summary>
    public PositionLayoutMarkTab()
    {
        this.InitializeComponent();
    }
}
