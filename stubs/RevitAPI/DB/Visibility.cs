// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Visibility.
namespace Autodesk.Revit.DB
{
    public enum Visibility
    {
        Invisible = 0,
        Visible = 1,
        VisibilityMask = 2,
    }
}
