/*
 * Exposes height, width and length as Line values, together with a center point.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Interfaces
{
    public interface IMeasurable
    {
        Line HeightCurve { get; }
        Line WidthCurve { get; }
        Line LengthCurve { get; }
        XYZ Center { get; }
    }
}
