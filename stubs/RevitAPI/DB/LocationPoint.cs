// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LocationPoint, an element placed at a point.
namespace Autodesk.Revit.DB
{
    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; set; }

        public double Rotation { get; set; }
    }
}
