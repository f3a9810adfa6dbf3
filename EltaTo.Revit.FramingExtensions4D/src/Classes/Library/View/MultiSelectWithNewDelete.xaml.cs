using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View;

/// <summary>
/// Interaction logic for MultiSelectWithNewDelete.xaml
/// </summary>
public partial class MultiSelectWithNewDelete : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MultiSelectWithNewDelete"/> class.
    /// </summary>
    public MultiSelectWithNewDelete()
    {
        // InitializeComponent loads the layout from the markup file, so named elements declared
        // there stay null until this call returns.
        InitializeComponent();
    }
}
