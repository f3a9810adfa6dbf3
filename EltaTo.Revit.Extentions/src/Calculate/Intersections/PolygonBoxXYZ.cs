using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// A closed outline of curves in the plane of a frame, seen along the frame's left-to-right
    /// direction (X) and bottom-to-top direction (Y): a point lies inside when its place in that
    /// plane falls within the outline, whatever its depth.
    /// </summary>
    public class PolygonBoxXYZ
    {
        private readonly XYZ _xDirection;

        private readonly XYZ _yDirection;

        private readonly List<UV> _corners;

        public PolygonBoxXYZ(List<Curve> outline, XYZ xDirection, XYZ yDirection)
        {
            _xDirection = xDirection.Normalize();
            _yDirection = yDirection.Normalize();
            _corners = outline.Select(x => ToPlane(x.GetEndPoint(0))).ToList();
        }

        /// <summary>
        /// Counts the outline's edges that a ray from the point along X crosses: an odd count is
        /// inside.
        /// </summary>
        public bool IsPointInside(XYZ point)
        {
            UV p = ToPlane(point);
            bool inside = false;
            for (int i = 0, j = _corners.Count - 1; i < _corners.Count; j = i++)
            {
                UV a = _corners[i];
                UV b = _corners[j];
                if ((a.V > p.V) != (b.V > p.V)
                    && p.U < (b.U - a.U) * (p.V - a.V) / (b.V - a.V) + a.U)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private UV ToPlane(XYZ point)
        {
            return new UV(point.DotProduct(_xDirection), point.DotProduct(_yDirection));
        }
    }
}
