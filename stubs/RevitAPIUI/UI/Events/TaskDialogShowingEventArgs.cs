// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs, raised before the host shows a task dialog.
namespace Autodesk.Revit.UI.Events
{
    public class TaskDialogShowingEventArgs : DialogBoxShowingEventArgs
    {
        public TaskDialogShowingEventArgs(string dialogId, string message)
            : base(dialogId)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
