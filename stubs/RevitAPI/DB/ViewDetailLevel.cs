// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewDetailLevel.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Fine = 0,
    }
}
