/*
 * Asks Revit to run its built-in Load Family command. PostCommand queues the command to run after
 * the current API context returns rather than at once. Nothing happens when no UIApplication was
 * given or when the command can't be posted.
 */
using Autodesk.Revit.UI;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class OpenLoadFamilyRevitWindow
    {
        private readonly UIApplication _uiApp;

        public OpenLoadFamilyRevitWindow(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }
        public void Open()
        {
            if (_uiApp != null)
            {
                var cmdId = RevitCommandId.LookupPostableCommandId(PostableCommand.LoadFamily);
                if (_uiApp.CanPostCommand(cmdId))
                {
                    _uiApp.PostCommand(cmdId);
                }
            }
        }
    }
}
