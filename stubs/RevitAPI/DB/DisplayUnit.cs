// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DisplayUnit.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        METRIC = 0,
        IMPERIAL = 1,
    }
}
