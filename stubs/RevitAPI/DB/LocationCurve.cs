// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LocationCurve, the location of an element placed along a curve.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        public Curve Curve { get; set; }
    }
}
