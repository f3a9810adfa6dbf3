// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TagOrientation.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
