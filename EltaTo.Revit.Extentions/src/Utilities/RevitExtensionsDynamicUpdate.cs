using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Common.Controls.SortGrids;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The dynamic model update of the extensions: the grid updater that re-sorts the grids'
    /// names whenever a grid is added, moved or deleted.
    /// </summary>
    public static class RevitExtensionsDynamicUpdate
    {
        /// <summary>
        /// Unregisters the grid updater of the document's add-in, so the tools that change many
        /// elements at once do not set off a re-sort of the grids; nothing happens when it is not
        /// registered.
        /// </summary>
        public static void TurnOffRevitExtensionsDynamicUpdate(Document doc)
        {
            GridUpdater.UnregisterUpdater(doc.Application.ActiveAddInId);
        }
    }
}
