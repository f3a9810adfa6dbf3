// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LocationPoint, the placement of an element at a point.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point)
            : this(point, 0)
        {
        }

        public LocationPoint(XYZ point, double rotation)
        {
            Point = point;
            Rotation = rotation;
        }

        public XYZ Point { get; set; }

        public double Rotation { get; internal set; }

        public override bool Move(XYZ translation)
        {
            Point = Point + translation;
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Point = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).OfPoint(Point);
            Rotation += angle;
            return true;
        }
    }
}
