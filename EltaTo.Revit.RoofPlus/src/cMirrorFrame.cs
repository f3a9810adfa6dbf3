/*
 * Hands the cMirrorFrame action to Core. It has two entry points: Revit's interface Execute and a
 * static Execute that takes only a UIApplication. The static one sets up Core, starts it and
 * returns its Result as the command outcome.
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
    public class cMirrorFrame : IExternalCommand
    {
        /// <summary>
        /// Forwards to the static overload, keeping Core setup in one place for this command.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cMirrorFrame),
                TransactionName = Localization.GetString("cMirrorFrame"),
                
            };
            // Start must come before reading Result; the returned value is whatever Core left
            // there when the run ended.
            core.Start();
            return core.Result;
        }
    }
}
