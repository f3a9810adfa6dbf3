/*
 * Shows messages and errors in the host's task dialog, titled with the caption, with a single OK
 * button and an information or error icon. Show is modal, so each call waits until the user closes
 * the dialog.
 */
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user through the host's message dialog.
    /// </summary>
    public class DefaultMessenger : IMessenger
    {
        public void ShowMessage(string message, string caption)
        {
            new TaskDialog(caption) { MainInstruction = message, MainIcon = TaskDialogIcon.TaskDialogIconInformation, CommonButtons = TaskDialogCommonButtons.Ok }.Show();
        }

        public void ShowError(string message, string caption)
        {
            new TaskDialog(caption) { MainInstruction = message, MainIcon = TaskDialogIcon.TaskDialogIconError, CommonButtons = TaskDialogCommonButtons.Ok }.Show();
        }
    }
}
