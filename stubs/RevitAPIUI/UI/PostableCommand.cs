// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PostableCommand, the host commands an add-in can post.
namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        LoadFamily = 0,
        TypeProperties = 1,
    }
}
