// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SolidCurveIntersectionOptions.
namespace Autodesk.Revit.DB
{
    public class SolidCurveIntersectionOptions : APIObject
    {
    }
}
