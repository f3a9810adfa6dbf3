// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewDetailLevel.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Undefined = 0,
        Coarse = 1,
        Medium = 2,
        Fine = 3,
    }
}
