/*
 * Posts Revit's built-in Load Family command, doing nothing when the UI application is null or
 * Revit reports the command cannot be posted. A posted command runs only after the current
 * external command returns.
 */
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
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
            RevitCommandId cmdId = RevitCommandId.LookupPostableCommandId(PostableCommand.LoadFamily);

            if (_uiApp != null)
            {
                if (_uiApp.CanPostCommand(cmdId))
                {
                    _uiApp.PostCommand(cmdId);
                }
            }
        }
    }
}
