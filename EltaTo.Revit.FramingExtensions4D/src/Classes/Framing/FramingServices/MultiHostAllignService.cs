using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// What the align commands let the user pick.
/// </summary>
public static class MultiHostAllignService
{
    /// <summary>
    /// The members a nogging is aligned by: noggings of any frame.
    /// </summary>
    public static ISelectionFilter GetNoggingToAlignSelectionFilter()
    {
        return new OnlyNoggingsSelectionFilter();
    }
}
