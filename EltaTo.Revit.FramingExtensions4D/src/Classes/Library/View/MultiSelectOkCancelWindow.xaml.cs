/*
 * Code-behind for an OK/Cancel selection window that only loads its XAML.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View;

public partial class MultiSelectOkCancelWindow
{
    public MultiSelectOkCancelWindow()
    {
        InitializeComponent();
    }
}
