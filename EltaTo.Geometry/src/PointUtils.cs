using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class PointUtils
    {
        /// <summary>
        /// Each coordinate equal within the tolerance. Two missing points are equal, one missing
        /// point is not.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ a, XYZ b, double tolerance = 1e-6)
        {
            if (a == null || b == null)
                return a == null && b == null;

            return Math.Abs(a.X - b.X) <= tolerance
                && Math.Abs(a.Y - b.Y) <= tolerance
                && Math.Abs(a.Z - b.Z) <= tolerance;
        }
    

        /// <summary>
        /// The point with its X and Y and the given Z.
        /// </summary>
        public static XYZ GetXYZWithZ(this XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>
        /// The larger coordinate of the two points on each axis.
        /// </summary>
        public static XYZ GetXYZMax(this XYZ a, XYZ b)
        {
            return new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
        }

        /// <summary>
        /// The point halfway between a and b.
        /// </summary>
        public static XYZ GetMiddlePoint(XYZ a, XYZ b)
        {
            return (a + b) / 2;
        }

        /// <summary>
        /// The smaller coordinate of the two points on each axis.
        /// </summary>
        public static XYZ GetXYZMin(this XYZ a, XYZ b)
        {
            return new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
        }

        public static double GetDistance(this XYZ a, XYZ b)
        {
            return a.DistanceTo(b);
        }

        /// <summary>
        /// The distance between the points; none when they lie within the tolerance.
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, double tolerance)
        {
            double distance = a.DistanceTo(b);
            return distance <= tolerance ? 0 : distance;
        }

        /// <summary>
        /// The distance between the points seen from above (their heights left out).
        /// </summary>
        public static double Get2DDistance(this XYZ a, XYZ b)
        {
            return new XYZ(a.X - b.X, a.Y - b.Y, 0).GetLength();
        }

        /// <summary>
        /// How far apart the points lie along the direction (a length, whatever the direction's
        /// sense).
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, XYZ direction)
        {
            return Math.Abs((b - a).DotProduct(direction.Normalize()));
        }

        /// <summary>
        /// How far apart the points lie along the vector (a length, whatever the vector's sense).
        /// </summary>
        public static double GetDistanceByVector(this XYZ a, XYZ b, XYZ vector)
        {
            return GetDistance(a, b, vector);
        }

        /// <summary>
        /// The one of the points nearest to the point; null when there are none.
        /// </summary>
        public static XYZ GetClossetPointTo(this XYZ point, IEnumerable<XYZ> points)
        {
            return points?.Where(p => p != null).OrderBy(p => p.DistanceTo(point)).FirstOrDefault();
        }

        /// <summary>
        /// How far apart the points lie along the direction; a distance that differs from the
        /// given length by no more than the comparison tolerance is that length exactly.
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, XYZ direction, double length)
        {
            double distance = a.GetDistance(b, direction);
            return Math.Abs(distance - length) <= 1e-6 ? length : distance;
        }

        /// <summary>
        /// The smallest coordinate of the points on each axis.
        /// </summary>
        public static XYZ GetXYZMinFromMany(this IEnumerable<XYZ> points)
        {
            return points.Aggregate(GetXYZMin);
        }

        /// <summary>
        /// The largest coordinate of the points on each axis.
        /// </summary>
        public static XYZ GetXYZMaxFromMany(this IEnumerable<XYZ> points)
        {
            return points.Aggregate(GetXYZMax);
        }

        /// <summary>
        /// The axis-aligned outline that holds all the points.
        /// </summary>
        public static Outline GetOutlineFromPoints(this IEnumerable<XYZ> points)
        {
            var list = points.ToList();
            return new Outline(list.GetXYZMinFromMany(), list.GetXYZMaxFromMany());
        }

        /// <summary>
        /// The points lie equally far along the direction (within 1e-6).
        /// </summary>
        public static bool IsPointsEqualInVector(this XYZ a, XYZ b, XYZ direction)
        {
            return Math.Abs((b - a).DotProduct(direction.Normalize())) < 1e-6;
        }

        /// <summary>
        /// Of the curves' end points, the one lying farthest along the direction; null for no
        /// curves.
        /// </summary>
        public static XYZ GetMostDistantPoint(this IEnumerable<Curve> curves, XYZ direction)
        {
            return curves.Where(c => c != null)
                .SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .OrderBy(p => p.DotProduct(direction))
                .LastOrDefault();
        }

        /// <summary>
        /// Index (0 or 1) of the end of the curve nearer to the point.
        /// </summary>
        public static int GetCurveEndIndexCloserToPoint(Curve c, XYZ point)
        {
            return c.CloserEndToPoint(point);
        }

        /// <summary>
        /// How far b lies from a along the vector: the length of (b - a) projected on it, negative
        /// when b lies behind a.
        /// </summary>
        public static double GetDistanceInVerctorWithSign(this XYZ a, XYZ b, XYZ vector)
        {
            return (b - a).DotProduct(vector.Normalize());
        }

        /// <summary>
        /// GetDistanceInVerctorWithSign: how far b lies from a along the direction, negative
        /// behind it.
        /// </summary>
        public static double GetDistanceWithSign(this XYZ a, XYZ b, XYZ direction)
        {
            return GetDistanceInVerctorWithSign(a, b, direction);
        }

        /// <summary>
        /// A distance measured along the source direction as a distance along the destination
        /// direction: the step along the destination whose part along the source is the
        /// distance. Directions square to each other leave it as it is.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVector(this double distance, XYZ source, XYZ destination)
        {
            double cosine = Math.Abs(source.Normalize().DotProduct(destination.Normalize()));
            return cosine < 1e-9 ? distance : distance / cosine;
        }

        /// <summary>
        /// True when the point lies across the line between its two ends (its projection on
        /// the line falls within them).
        /// </summary>
        public static bool IsPointInBoundLimits(XYZ point, Line line)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ along = line.GetEndPoint(1) - start;
            double t = (point - start).DotProduct(along) / along.DotProduct(along);
            double tolerance = 1e-9 / Math.Max(along.GetLength(), 1e-9);
            return t >= -tolerance && t <= 1 + tolerance;
        }

        /// <summary>
        /// An upright cylinder around the point, of the radius and as high as given, the point in
        /// the middle of its height: its two round ends and its side.
        /// </summary>
        public static Solid GetProximityCylinder(this XYZ point, double radius, double height)
        {
            XYZ bottom = point - XYZ.BasisZ * (height / 2), top = point + XYZ.BasisZ * (height / 2);
            CurveLoop Circle(XYZ center) => CurveLoop.Create(new List<Curve>
            {
                Arc.Create(center, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY),
                Arc.Create(center, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY)
            });
            var faces = new List<Face>
            {
                new PlanarFace(Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), bottom), new List<CurveLoop> { Circle(bottom) }),
                new PlanarFace(Plane.CreateByNormalAndOrigin(XYZ.BasisZ, top), new List<CurveLoop> { Circle(top) }),
                new CylindricalFace(bottom, XYZ.BasisZ, XYZ.BasisX * radius, XYZ.BasisY * radius, new List<CurveLoop> { Circle(bottom), Circle(top) })
            };
            return new Solid(faces, null, Math.PI * radius * radius * height);
        }

        /// <summary>
        /// The points ordered along direction, lowest first.
        /// </summary>
        public static List<XYZ> SortPointsInDirection(List<XYZ> points, XYZ direction)
        {
            return Extensions.PointExtensions.SortPointsInDirection(points, direction);
        }

        /// <summary>
        /// The point lies on the side of the plane its normal points to, farther than the
        /// tolerance; with includeOnPlane a point on the plane (within the tolerance) counts too.
        /// </summary>
        public static bool IsPointInFrontOfPlaneByNormal(this XYZ point, Plane plane, bool includeOnPlane, double tolerance)
        {
            double signedDistance = plane.Normal.Normalize().DotProduct(point - plane.Origin);
            return includeOnPlane ? signedDistance >= -tolerance : signedDistance > tolerance;
        }

        public static bool IsTwoPointsEqual(XYZ a, XYZ b)
        {
            return a.IsTwoPointsEqual(b);
        }
    }
}
