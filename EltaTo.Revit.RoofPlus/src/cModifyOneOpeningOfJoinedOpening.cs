/*
 * Runs the cModifyOneOpeningOfJoinedOpening action through Core, only from Revit's command
 * callback. Execute fills UiApp from the command data, names the action and localized transaction,
 * starts Core and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cModifyOneOpeningOfJoinedOpening : IExternalCommand
    {
        /// <summary>
        /// Has no static entry point, so this action can only be started from Revit.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Action uses nameof, so it stays equal to the class name; the localization key is a
            // plain string that must be kept in step by hand.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cModifyOneOpeningOfJoinedOpening),
                TransactionName = Localization.GetString("cModifyOneOpeningOfJoinedOpening"),
            };
            core.Start();
            return core.Result;
        }
    }
}
