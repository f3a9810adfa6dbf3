// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Point, a point as a geometry object.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
        private Point(XYZ coord)
        {
            Coord = coord;
        }

        public XYZ Coord { get; }

        public Reference Reference { get; set; }

        public static Point Create(XYZ coord) => new Point(coord);

        public static Point Create(XYZ coord, ElementId id) => new Point(coord) { GraphicsStyleId = id };
    }
}
