// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs, raised before the host shows a dialog.
namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : Autodesk.Revit.DB.Events.RevitAPIPreEventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId)
        {
            DialogId = dialogId;
        }

        public string DialogId { get; }

        /// <summary>The result a handler chose instead of showing the dialog, or null.</summary>
        public int? OverriddenResult { get; private set; }

        public bool OverrideResult(int resultCode)
        {
            OverriddenResult = resultCode;
            return true;
        }
    }
}
