using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class IntersectionUtils
    {
        /// <summary>
        /// Point where the line meets the plane. With projection the line counts as unbound;
        /// without it the point must lie between the line's ends. Null for a line parallel to the
        /// plane, a miss, or a curve that is not a line.
        /// </summary>
        public static XYZ CurvePlaneIntersection(this Curve c, Plane p, bool projection = true)
        {
            if (c is not Line line || p == null)
                return null;

            var origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
            var direction = line.Direction.Normalize();
            double denominator = p.Normal.DotProduct(direction);

            if (Math.Abs(denominator) < 1e-9)
                return null;

            double t = p.Normal.DotProduct(p.Origin - origin) / denominator;

            if (!projection && line.IsBound && (t < -1e-9 || t > line.Length + 1e-9))
                return null;

            return origin + direction * t;
        }

        /// <summary>
        /// Unbound line where the two planes meet; null for parallel planes.
        /// </summary>
        public static Line PlanePlaneIntersection(Plane a, Plane b)
        {
            var direction = a.Normal.CrossProduct(b.Normal);

            if (direction.GetLength() < 1e-9)
                return null;

            // the point of both planes nearest to the world origin
            double d1 = a.Normal.DotProduct(a.Origin);
            double d2 = b.Normal.DotProduct(b.Origin);
            var point = (b.Normal.CrossProduct(direction) * d1 + direction.CrossProduct(a.Normal) * d2) / direction.DotProduct(direction);

            return Line.CreateUnbound(point, direction.Normalize());
        }

        /// <summary>
        /// Points where the curve meets the face; empty when they do not meet.
        /// </summary>
        public static List<XYZ> FindIntersectionMethod(Curve c, Face f)
        {
            var points = new List<XYZ>();

            if (f.Intersect(c, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
            {
                foreach (IntersectionResult r in results)
                    points.Add(r.XYZPoint);
            }

            return points;
        }

        /// <summary>
        /// The points where the curve meets the faces of the element's geometry.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve c, Element e)
        {
            var points = new List<XYZ>();
            foreach (Face f in FaceUtils.GetFacesAll(e))
                points.AddRange(FindIntersectionMethod(c, f));
            return points;
        }

        /// <summary>
        /// The points where the curve meets the faces of the element's geometry; each face it
        /// meets is added to the faces.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve c, Element e, ref List<Face> faces)
        {
            faces ??= new List<Face>();
            var points = new List<XYZ>();
            foreach (Face f in FaceUtils.GetFacesAll(e))
            {
                var hits = FindIntersectionMethod(c, f);
                if (hits.Count > 0)
                {
                    faces.Add(f);
                    points.AddRange(hits);
                }
            }
            return points;
        }

        /// <summary>
        /// Point where the line, between its ends, meets the plane; null for a miss or a line
        /// parallel to the plane.
        /// </summary>
        public static XYZ LinePlaneIntersection(Plane p, Line line)
        {
            return CurvePlaneIntersection(line, p, false);
        }

        /// <summary>
        /// Where the two curves cross once both are pushed onto the plane (along its normal);
        /// null when they do not.
        /// </summary>
        public static XYZ GetCurvesIntersectionPointOnPlane(Plane plane, Curve c1, Curve c2)
        {
            return GetCurvesIntersectionPoint(OnPlane(plane, c1), OnPlane(plane, c2));
        }

        private static Curve OnPlane(Plane plane, Curve curve)
        {
            XYZ Project(XYZ point) => point - plane.Normal * (point - plane.Origin).DotProduct(plane.Normal);
            if (curve is Line line)
            {
                if (!line.IsBound)
                {
                    XYZ direction = Project(line.Origin + line.Direction) - Project(line.Origin);
                    return Line.CreateUnbound(Project(line.Origin), direction);
                }

                return Line.CreateBound(Project(line.GetEndPoint(0)), Project(line.GetEndPoint(1)));
            }

            XYZ start = curve.GetEndPoint(0);
            return curve.CreateTransformed(Transform.CreateTranslation(Project(start) - start));
        }

        /// <summary>
        /// The point where the two curves cross (within their bounds where they are bound); of
        /// several, the one nearest the point given, else the first. Null when they do not meet.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve c1, Curve c2, XYZ nearTo = null)
        {
            if (c1 == null || c2 == null || c1.Intersect(c2, out IntersectionResultArray results) != SetComparisonResult.Overlap
                || results == null || results.Size == 0)
            {
                return null;
            }

            XYZ nearest = results.get_Item(0).XYZPoint;
            for (int i = 1; nearTo != null && i < results.Size; i++)
            {
                XYZ point = results.get_Item(i).XYZPoint;
                if (point.DistanceTo(nearTo) < nearest.DistanceTo(nearTo))
                {
                    nearest = point;
                }
            }

            return nearest;
        }

        /// <summary>
        /// The point where the two lines cross (within their bounds where they are bound); null
        /// when they do not meet in one point.
        /// </summary>
        public static XYZ GetLinesIntersectionPoint(Line l1, Line l2)
        {
            if (l1.Intersect(l2, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null || results.Size == 0)
            {
                return null;
            }
            return results.get_Item(0).XYZPoint;
        }

        public static SetComparisonResult GetCurvesIntersectionSetComparisonResult(Curve c1, Curve c2)
        {
            return c1.Intersect(c2);
        }

        /// <summary>
        /// The curves meet: in a point, along a part of one, or entirely.
        /// </summary>
        public static bool IsIntersectingAnyWay(SetComparisonResult result)
        {
            return result == SetComparisonResult.Overlap || result == SetComparisonResult.Subset
                   || result == SetComparisonResult.Superset || result == SetComparisonResult.Equal;
        }

        /// <summary>
        /// The points where the two bound curves cross or touch; empty when they do not meet at
        /// points (apart, or one lying along the other).
        /// </summary>
        public static List<XYZ> GetIntersectPointsReal(this Curve c1, Curve c2)
        {
            var points = new List<XYZ>();
            if (c1 == null || c2 == null || c1.Intersect(c2, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
                return points;

            for (int i = 0; i < results.Size; i++)
                points.Add(results.get_Item(i).XYZPoint);
            return points;
        }

        /// <summary>
        /// The first point where the curves cross; null when they do not.
        /// </summary>
        public static XYZ GetIntersectPointFirst(this Curve c1, Curve c2)
        {
            List<XYZ> points = c1.GetIntersectPointsReal(c2);
            return points.Count > 0 ? points[0] : null;
        }

        /// <summary>
        /// The curves meet in any way (see IsIntersectingAnyWay).
        /// </summary>
        public static bool IsCurvesIntersectingInAnyWay(this Curve c1, Curve c2)
        {
            return IsIntersectingAnyWay(c1.Intersect(c2));
        }

        /// <summary>
        /// Point where the line meets the plane (see the overload without a reference point); a line
        /// meets a plane once, so the reference point does not change the answer.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve c, Plane p, XYZ referencePoint, bool projection)
        {
            return CurvePlaneIntersection(c, p, projection);
        }

        /// <summary>
        /// Point where the line meets the plane between its ends; null when it meets it only when
        /// extended.
        /// </summary>
        public static XYZ LinePlaneIntersectionRealNotProjection(Plane p, Line line)
        {
            return CurvePlaneIntersection(line, p, false);
        }
    }
}
