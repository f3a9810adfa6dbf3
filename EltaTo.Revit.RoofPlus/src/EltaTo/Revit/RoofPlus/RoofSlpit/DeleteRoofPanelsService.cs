/*
 * Deletes roof panel frames by passing the stored UIApplication to the roof split manager together
 * with the FramesFromRoofPanels type.
 */
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions.Enums;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.RoofSlpit
{
    /// <summary>
    /// Handles operations related to deleting roof panels.
    /// </summary>
    public class DeleteRoofPanelsService
    {
        private readonly UIApplication? _uiApp;

        public DeleteRoofPanelsService(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public Result DeleteRoofPanels()
        {
            // The manager's Result is returned unchanged.
            return RoofSplitManagerUtils.DeleteRoof(_uiApp, CreateForType.FramesFromRoofPanels);
        }
    }
}
