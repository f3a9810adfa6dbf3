// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.TaskDialogCommonButtons.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogCommonButtons
    {
        Ok = 0,
        Cancel = 1,
        Yes = 2,
        No = 3,
    }
}
