using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// A flat box in the plane of a frame: the extent of four corner points measured along the
    /// frame's left-to-right direction (X) and its bottom-to-top direction (Y, the normal crossed
    /// with left-to-right). Openings, wall ends, ridges and T-join gaps are kept as such boxes.
    /// </summary>
    public class OrientedXYZBox
    {
        private const double Tolerance = 1e-6;

        private readonly List<XYZ> _points;

        private readonly Transform _toBox;

        public OrientedXYZBox(XYZ leftBottom, XYZ leftTop, XYZ rightBottom, XYZ rightTop, XYZ normal, XYZ leftToRight, bool isGap)
        {
            _points = new List<XYZ> { leftBottom, leftTop, rightBottom, rightTop };
            IsGap = isGap;

            XYZ x = leftToRight.Normalize();
            XYZ z = normal.Normalize();
            XYZ y = z.CrossProduct(x).Normalize();

            // The inverse of an orthonormal basis is its transpose: each point's coordinates are
            // its projections on the three axes.
            _toBox = Transform.Identity;
            _toBox.BasisX = new XYZ(x.X, y.X, z.X);
            _toBox.BasisY = new XYZ(x.Y, y.Y, z.Y);
            _toBox.BasisZ = new XYZ(x.Z, y.Z, z.Z);
        }

        public bool IsGap { get; set; }

        public string OpeningUID { get; set; }

        public string ElemenUid { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// The corner points in the box's own axes, so their X and Y extents are the box.
        /// </summary>
        public List<XYZ> GetPointsTransformedToXY()
        {
            return _points.Select(_toBox.OfPoint).ToList();
        }

        /// <summary>
        /// True when the line, projected on the frame plane, passes through the box. With
        /// includeEdges a line that only touches the box's border counts too.
        /// </summary>
        public bool IsIntersecting(Line line, bool includeEdges)
        {
            GetExtents(out double minX, out double maxX, out double minY, out double maxY);
            XYZ start = _toBox.OfPoint(line.GetEndPoint(0));
            XYZ end = _toBox.OfPoint(line.GetEndPoint(1));

            double tolerance = includeEdges ? Tolerance : -Tolerance;
            double enter = 0;
            double leave = 1;
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;

            // Clips the segment's parameter range against the four sides; an empty range means
            // the segment misses the box.
            if (!Clip(-dx, start.X - (minX - tolerance), ref enter, ref leave) ||
                !Clip(dx, (maxX + tolerance) - start.X, ref enter, ref leave) ||
                !Clip(-dy, start.Y - (minY - tolerance), ref enter, ref leave) ||
                !Clip(dy, (maxY + tolerance) - start.Y, ref enter, ref leave))
            {
                return false;
            }

            return includeEdges ? enter <= leave : enter < leave;
        }

        /// <summary>
        /// True when the passed box lies wholly above this one and the two share some width.
        /// </summary>
        public bool IsPassedBoxAbove(OrientedXYZBox box)
        {
            GetExtents(out double minX, out double maxX, out double minY, out double maxY);
            List<XYZ> other = box._points.Select(_toBox.OfPoint).ToList();

            double otherMinX = other.Min(p => p.X);
            double otherMaxX = other.Max(p => p.X);
            double otherMinY = other.Min(p => p.Y);

            return otherMinY >= maxY - Tolerance && otherMinX < maxX - Tolerance && otherMaxX > minX + Tolerance;
        }

        private void GetExtents(out double minX, out double maxX, out double minY, out double maxY)
        {
            List<XYZ> points = GetPointsTransformedToXY();
            minX = points.Min(p => p.X);
            maxX = points.Max(p => p.X);
            minY = points.Min(p => p.Y);
            maxY = points.Max(p => p.Y);
        }

        private static bool Clip(double denominator, double numerator, ref double enter, ref double leave)
        {
            if (Math.Abs(denominator) < 1e-12)
            {
                return numerator >= 0;
            }

            double t = numerator / denominator;

            if (denominator < 0)
            {
                if (t > leave)
                {
                    return false;
                }

                enter = Math.Max(enter, t);
            }
            else
            {
                if (t < enter)
                {
                    return false;
                }

                leave = Math.Min(leave, t);
            }

            return true;
        }
    }
}
