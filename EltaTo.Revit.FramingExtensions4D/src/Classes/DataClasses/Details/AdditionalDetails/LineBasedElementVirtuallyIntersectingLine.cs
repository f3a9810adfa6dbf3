/*
 * Selection filter that accepts elements whose location line would cross a given line once both
 * lie in one plane, whether or not they actually touch in 3D. GetVirtualIntersectionOnLine
 * computes that crossing point, AllowElement accepts an element whenever a point comes back, and
 * references are always rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class LineBasedElementVirtuallyIntersectingLine : ISelectionFilter
    {
        private readonly Line _line;

        public LineBasedElementVirtuallyIntersectingLine(Line line)
        {
            _line = line;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                return GetVirtualIntersectionOnLine(elem, _line) != null;
            }
            catch
            {
            }

            return false;
        }

        public static XYZ GetVirtualIntersectionOnLine(Element elem, Line line)
        {
            XYZ virtualIntersectionPoint = null;

            try
            {
                Line lineOfelem = LocationUtils.GetLocationCurveLine(elem);

                if (lineOfelem != null && !VectorUtils.AreParallel(lineOfelem.Direction, line.Direction))
                {
                    // The cross product of both directions is normal to a plane through the given
                    // line's start that contains the given line and runs parallel to the element's
                    // line. Projecting onto it makes the two lines coplanar. Parallel lines are
                    // skipped first, because their cross product is zero.
                    var nor = line.Direction.CrossProduct(lineOfelem.Direction).Normalize();
                    var pl = Plane.CreateByNormalAndOrigin(nor, line.GetEndPoint(0));

                    var projectedLine = ProjectionUtils.LineProjectationOnPlane(pl, lineOfelem);
                    virtualIntersectionPoint = IntersectionUtils.GetLinesIntersectionPoint(line, LineUtils.MakeLineUnbound(projectedLine));

                }

            }
            catch
            {
            }

            // Null for elements without a location line, for parallel lines, when no intersection
            // is found, or on any error.
            return virtualIntersectionPoint;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
