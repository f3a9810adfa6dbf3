using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// A selection filter that keeps the frames it looked up while the user picked, so the frame
    /// of a picked element can be had without reading it from the host again.
    /// </summary>
    public interface ICachedFramesGet
    {
        TotalFrame GetFrame(Element element);
    }
}
