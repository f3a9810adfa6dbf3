using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// Two points: the ends of an edge or of an axis.
    /// </summary>
    public class PointsPair
    {
        public PointsPair(XYZ point0, XYZ point1)
        {
            Point0 = point0;
            Point1 = point1;
        }

        public XYZ Point0 { get; set; }

        public XYZ Point1 { get; set; }

        /// <summary>
        /// The distance between the points, rounded to the given decimals; a negative number
        /// leaves it unrounded.
        /// </summary>
        public double GetDistance(int digits = -1)
        {
            double distance = Point0.DistanceTo(Point1);
            return digits < 0 ? distance : Math.Round(distance, digits);
        }

        /// <summary>
        /// The unit vector from Point0 to Point1.
        /// </summary>
        public XYZ GetVector()
        {
            return (Point1 - Point0).Normalize();
        }

        public Line ToLine()
        {
            return Line.CreateBound(Point0, Point1);
        }
    }
}
