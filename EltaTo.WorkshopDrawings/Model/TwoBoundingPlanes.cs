using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.WorkshopDrawings.Model
{
    /// <summary>
    /// Two planes that bound a zone from both sides (the two faces of a core, the two sides of an
    /// opening, the two ends of a plate).
    /// </summary>
    public class TwoBoundingPlanes
    {
        private const double Tolerance = 1e-9;

        public TwoBoundingPlanes()
        {
        }

        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }

        /// <summary>
        /// The points where the line, between its end points, crosses either plane. A line
        /// parallel to a plane gives no point for it.
        /// </summary>
        public List<XYZ> GetIntersections(Line line)
        {
            var points = new List<XYZ>();
            foreach (var plane in new[] { Plane1, Plane2 })
            {
                var point = Intersect(line, plane);
                if (point != null)
                    points.Add(point);
            }

            return points;
        }

        /// <summary>
        /// The line through the point across the zone, from the first plane to the second (or
        /// the other way round), along the first plane's normal.
        /// </summary>
        public Line GetLineBetweenBounds(XYZ point, bool fromFirstPlane)
        {
            var normal = Plane1.Normal;
            var onFirst = point - normal * normal.DotProduct(point - Plane1.Origin);
            var onSecond = point - normal * normal.DotProduct(point - Plane2.Origin);
            return fromFirstPlane ? Line.CreateBound(onFirst, onSecond) : Line.CreateBound(onSecond, onFirst);
        }

        private static XYZ Intersect(Line line, Plane plane)
        {
            if (line == null || plane == null)
                return null;
            var start = line.GetEndPoint(0);
            var vector = line.GetEndPoint(1) - start;
            var denominator = plane.Normal.DotProduct(vector);
            if (Math.Abs(denominator) < Tolerance)
                return null;
            var t = plane.Normal.DotProduct(plane.Origin - start) / denominator;
            if (t < -Tolerance || t > 1 + Tolerance)
                return null;
            return start + vector * t;
        }
    }
}
