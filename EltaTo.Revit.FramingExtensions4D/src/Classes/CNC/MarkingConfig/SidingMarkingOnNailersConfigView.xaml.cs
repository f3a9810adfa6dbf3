/*
 * Code-behind for a WPF UserControl; its constructor does nothing beyond InitializeComponent,
 * which builds the XAML-defined content.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

/// <summary>
/// Interaction logic for SidingMarkingOnNailersConfigView.xaml
/// </summary>
public partial class SidingMarkingOnNailersConfigView : UserControl
{
    public SidingMarkingOnNailersConfigView()
    {
        this.InitializeComponent();
    }
}
