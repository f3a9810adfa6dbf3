// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BuiltInCategory, the host's categories (negative ids).
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
    }
}
