// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UnitSystem.
namespace Autodesk.Revit.DB
{
    public enum UnitSystem
    {
        Imperial = 0,
        Metric = 1,
    }
}
