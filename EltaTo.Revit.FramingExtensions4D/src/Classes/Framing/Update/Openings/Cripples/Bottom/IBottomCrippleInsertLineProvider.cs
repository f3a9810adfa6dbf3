using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>
    /// Builds the insert line of a bottom cripple from a point on the opening profile; the point
    /// is moved to the top of the line.
    /// </summary>
    public interface IBottomCrippleInsertLineProvider
    {
        CrippleInsertLineData GetBottomCrippleInsertLine(ref XYZ end);
    }
}
