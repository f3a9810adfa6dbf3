using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class ProjectionUtils
    {
        /// <summary>
        /// Projection of the point on the curve; a line counts as unbound (the point may fall
        /// beyond its ends), other curves take the nearest point on them.
        /// </summary>
        public static XYZ GetPointProjected(this Curve c, XYZ p)
        {
            if (c is Line line)
            {
                var origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                var direction = line.Direction.Normalize();
                return origin + direction * direction.DotProduct(p - origin);
            }

            return c.Project(p)?.XYZPoint;
        }

        /// <summary>
        /// The point of the face nearest to the given point (its foot on the face); null where the
        /// point does not project inside the face.
        /// </summary>
        public static XYZ GetPointProjected(this Face f, XYZ p)
        {
            return f?.Project(p)?.XYZPoint;
        }

        public static XYZ ProjectOnPlane(Plane plane, XYZ p)
        {
            return p - plane.Normal * plane.Normal.DotProduct(p - plane.Origin);
        }

        /// <summary>
        /// The curve projected onto the plane: a line gives the line between its projected ends (an
        /// unbound line the unbound line through its projected origin), an arc the arc through its
        /// projected ends and middle. Null when the ends project onto one point or the arc's points
        /// onto one line.
        /// </summary>
        public static Curve CurveProjectionOnPlane(this Curve curve, Plane plane)
        {
            if (curve is Line { IsBound: false } line)
            {
                XYZ origin = ProjectOnPlane(plane, line.Origin);
                return Line.CreateUnbound(origin, ProjectOnPlane(plane, line.Origin + line.Direction) - origin);
            }

            XYZ start = ProjectOnPlane(plane, curve.GetEndPoint(0));
            XYZ end = ProjectOnPlane(plane, curve.GetEndPoint(1));
            try
            {
                if (curve is Arc)
                {
                    XYZ middle = ProjectOnPlane(plane, curve.Evaluate(0.5, true));
                    return Arc.Create(start, end, middle);
                }

                return Line.CreateBound(start, end);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The line between the line's end points moved along the plane's normal onto the plane.
        /// </summary>
        public static Line LineProjectationOnPlane(this Plane plane, Line line)
        {
            return Line.CreateBound(ProjectOnPlane(plane, line.GetEndPoint(0)), ProjectOnPlane(plane, line.GetEndPoint(1)));
        }

        /// <summary>
        /// The line between the line's end points moved along the direction onto the plane (either
        /// way along it); the plain projection when the direction runs along the plane.
        /// </summary>
        public static Line LineProjectationOnPlane(this Plane plane, Line line, XYZ direction)
        {
            double along = direction.DotProduct(plane.Normal);
            if (System.Math.Abs(along) < 1e-9)
            {
                return LineProjectationOnPlane(plane, line);
            }

            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            return Line.CreateBound(
                start - direction * (plane.Normal.DotProduct(start - plane.Origin) / along),
                end - direction * (plane.Normal.DotProduct(end - plane.Origin) / along));
        }

        /// <summary>
        /// The vector without its part along the plane's normal.
        /// </summary>
        public static XYZ VectorProjectionOnPlane(XYZ vector, XYZ planeNormal)
        {
            var normal = planeNormal.Normalize();
            return vector - normal * normal.DotProduct(vector);
        }

        /// <summary>
        /// The point moved along the plane's normal onto the plane.
        /// </summary>
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ p)
        {
            return ProjectOnPlane(plane, p);
        }

        /// <summary>
        /// The point moved onto the plane through the origin with the normal.
        /// </summary>
        public static XYZ PointProjectionOnPlane(XYZ normal, XYZ origin, XYZ p)
        {
            return ProjectOnPlane(Plane.CreateByNormalAndOrigin(normal, origin), p);
        }

        /// <summary>
        /// Foot of the perpendicular from the point on the curve, a line taken as unbound.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(Curve c, XYZ p)
        {
            return GetPointProjected(c, p);
        }

        /// <summary>
        /// Each curve projected onto the plane; curves that project to nothing (square to the
        /// plane) are left out.
        /// </summary>
        public static List<Curve> CurvesProjectionOnPlane(Plane plane, List<Curve> curves)
        {
            return curves?.Select(c => c.CurveProjectionOnPlane(plane)).Where(c => c != null).ToList();
        }

        /// <summary>
        /// The part of the second line that the first line covers when projected on it; null when
        /// they do not overlap.
        /// </summary>
        public static Line LineProjectationOnLine(Curve line, Curve onLine)
        {
            XYZ origin = onLine.GetEndPoint(0);
            XYZ direction = (onLine.GetEndPoint(1) - origin).Normalize();
            double a0 = direction.DotProduct(line.GetEndPoint(0) - origin);
            double a1 = direction.DotProduct(line.GetEndPoint(1) - origin);
            double from = System.Math.Max(System.Math.Min(a0, a1), 0);
            double to = System.Math.Min(System.Math.Max(a0, a1), onLine.GetEndPoint(1).DistanceTo(origin));
            return to - from < 1e-9 ? null : Line.CreateBound(origin + direction * from, origin + direction * to);
        }
    }
}
