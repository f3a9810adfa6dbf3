/*
 * Hands work to a Core whose Action and localization key are both this class's name. It runs Start
 * and returns Core.Result to Revit.
 */
using Ac.Mui;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cModifyDetails : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Static, so other code can run the action from a UIApplication. nameof drives both
        /// strings.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cModifyDetails),
                TransactionName = Localization.GetString(nameof(cModifyDetails))
            };

            core.Start();
            return core.Result;
        }
    }
}
