using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Controls;

/// <summary>
/// Interaction logic for FramingOffsetsUserControl.xaml
/// </summary>
public partial class FramingOffsetsUserControl : UserControl
{
    /// <summary>
    /// Holds the preview image declared in the XAML; the image source is not set here.
    /// </summary>
    public FramingOffsetsUserControl()
    {
        InitializeComponent();
    }
}
