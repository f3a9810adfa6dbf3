using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A line or an arc as plain numbers that serialize as they are: the coordinates of its start
    /// and end, and for an arc those of its middle point after them.
    /// </summary>
    public static class SerializableCurveFactory
    {
        public static List<double> Create(Curve curve)
        {
            var coordinates = new List<double>();
            if (curve == null)
                return coordinates;
            Add(coordinates, curve.GetEndPoint(0));
            Add(coordinates, curve.GetEndPoint(1));
            if (curve is Arc)
                Add(coordinates, curve.Evaluate(0.5, true));
            return coordinates;
        }

        /// <summary>
        /// The line (six coordinates) or arc (nine) the numbers stand for; null for any other count.
        /// </summary>
        public static Curve ToCurve(List<double> coordinates)
        {
            if (coordinates == null)
                return null;
            if (coordinates.Count == 6)
                return Line.CreateBound(Point(coordinates, 0), Point(coordinates, 1));
            if (coordinates.Count == 9)
                return Arc.Create(Point(coordinates, 0), Point(coordinates, 1), Point(coordinates, 2));
            return null;
        }

        private static void Add(List<double> coordinates, XYZ point)
        {
            coordinates.Add(point.X);
            coordinates.Add(point.Y);
            coordinates.Add(point.Z);
        }

        private static XYZ Point(List<double> coordinates, int index)
        {
            return new XYZ(coordinates[index * 3], coordinates[index * 3 + 1], coordinates[index * 3 + 2]);
        }
    }
}
