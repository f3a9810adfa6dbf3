// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveIntersectResultOption.
namespace Autodesk.Revit.DB
{
    public enum CurveIntersectResultOption
    {
        Simple = 0,
        Detailed = 1,
    }
}
