/*
 * WPF UserControl code-behind whose constructor only calls InitializeComponent to load the layout
 * declared in its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

/// <summary>
/// Interaction logic for PositionLayoutMarkObsoleteView.xaml
/// </summary>
public partial class PositionLayoutMarkObsoleteView : UserControl
{
    public PositionLayoutMarkObsoleteView()
    {
        this.InitializeComponent();
    }
}
