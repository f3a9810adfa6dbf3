// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.TaskDialogResult.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        CommandLink1 = 0,
        CommandLink2 = 1,
        Yes = 2,
        No = 3,
        Ok = 4,
        Cancel = 5,
        Retry = 6,
        None = 7,
    }
}
