/*
 * Toggles the dockable pane registered under StartUp.dockGuid: it hides the pane when shown and
 * shows it otherwise, reporting success either way.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Applications;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class ShowCloseDockView : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            var dockablePane = uiApp.GetDockablePane(new DockablePaneId(StartUp.dockGuid));
            
            if(dockablePane.IsShown())
            {
                dockablePane.Hide();                
            }
            else
            {
                dockablePane.Show();                
            }

            return Result.Succeeded;
        }
    }
}
