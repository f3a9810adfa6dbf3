// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.TaskDialogCommandLinkId.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 0,
        CommandLink2 = 1,
    }
}
