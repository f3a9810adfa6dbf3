/*
 * Builds and runs a Core for the cModifySingleJoinedOpeningJoin action straight from Revit's
 * Execute callback. Core's Result becomes the command outcome, and the message and elements
 * arguments are left unused.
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
    public class cModifySingleJoinedOpeningJoin : IExternalCommand
    {
        /// <summary>
        /// Builds Core inline, with no static overload for other callers.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // UiApp is taken from commandData.Application, the only source of a UIApplication on
            // this path.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cModifySingleJoinedOpeningJoin),
                TransactionName = Localization.GetString("cModifySingleJoinedOpeningJoin"),
            };
            core.Start();
            return core.Result;
        }
    }
}
