// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TagOrientation, the orientation of a tag.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
        AnyModelDirection = 2,
    }
}
