/*
 * User control whose content and bindings come entirely from its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

public partial class MeasureDetailsView : UserControl
{
    public MeasureDetailsView()
    {
        InitializeComponent();
    }
}
