/*
 * Passes the application, this class's name and a localized transaction name to a Core, starts it
 * and returns Core.Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSelectPartsByLayerForSplittedRoof : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            // The localization key and the reflected Action name are both
            // "cSelectPartsByLayerForSplittedRoof".
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cSelectPartsByLayerForSplittedRoof")
            };

            // Start runs before Result is read.
            core.Start();

            return core.Result;
        }
    }
}
