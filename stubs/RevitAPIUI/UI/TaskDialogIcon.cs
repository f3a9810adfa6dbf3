// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.TaskDialogIcon.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogIcon
    {
        TaskDialogIconInformation = 0,
    }
}
