using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Intersect;

/// <summary>
/// Finds where a line through a point, along a direction in the frame plane, leaves the frame
/// profile on both sides.
/// </summary>
public interface IProfileIntersectionProvider
{
    void ProvideIntersection(Document doc, XYZ lineStartPoint, XYZ frameBottomToTopDirection, out XYZ startPoint, out XYZ endPoint);
}
