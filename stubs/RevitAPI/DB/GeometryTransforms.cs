// Stand-in for the host API (RevitAPI): maps geometry objects by a transform and boxes them (used by the geometry containers).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal static class GeometryTransforms
    {
        internal static GeometryObject Transformed(GeometryObject geometry, Transform transform)
        {
            switch (geometry)
            {
                case Curve curve:
                    return curve.CreateTransformed(transform);
                case Solid solid:
                    return SolidUtils.CreateTransformed(solid, transform);
                case Point point:
                    return Point.Create(transform.OfPoint(point.Coord));
                case GeometryInstance instance:
                    return new GeometryInstance(instance.GetSymbolGeometry(), transform.Multiply(instance.Transform)) { Symbol = instance.Symbol };
                case GeometryElement element:
                    return element.GetTransformed(transform);
                default:
                    return geometry;
            }
        }

        internal static IEnumerable<XYZ> PointsOf(GeometryObject geometry)
        {
            switch (geometry)
            {
                case Curve curve when curve.IsBound:
                    return curve.Tessellate();
                case Solid solid:
                    return solid.Edges.Cast<Edge>().SelectMany(e => e.Tessellate());
                case Point point:
                    return new[] { point.Coord };
                case GeometryInstance instance:
                    return instance.GetInstanceGeometry().SelectMany(PointsOf);
                case GeometryElement element:
                    return element.SelectMany(PointsOf);
                default:
                    return Enumerable.Empty<XYZ>();
            }
        }

        internal static BoundingBoxXYZ BoxOf(IEnumerable<GeometryObject> objects)
        {
            List<XYZ> points = objects.SelectMany(PointsOf).ToList();
            if (points.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }
    }
}
