/*
 * Ribbon command that passes control to a Core named after this class, with a transaction name
 * looked up under the same name. It returns Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cUnCutBeamEnds : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Static entry point. nameof keeps Action and the localization key equal.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cUnCutBeamEnds),
                TransactionName = Localization.GetString(nameof(cUnCutBeamEnds))
            };

            core.Start();
            return core.Result;
        }
    }
}
