/*
 * Transforms a bound line by mapping both endpoints and rebuilding the line from them. A null line
 * is returned unchanged.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class TransformExtensions
    {
        public static Line OfLine(this Transform transform, Line line)
        {
            if (line == default) { return line; }

            return Line.CreateBound(transform.OfPoint(line.GetEndPoint(0))
                , transform.OfPoint(line.GetEndPoint(1)));
        }
    }
}
