/*
 * Builds a Core from the application, its class name and a localized transaction name, runs Start
 * and returns its Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cRestoreDeletePlates : IExternalCommand
    {
        /// <summary>
        /// Revit's entry point forwards commandData.Application to the static overload.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cRestoreDeletePlates")
            };

            core.Start();

            // Revit receives the Result that Core holds after Start.
            return core.Result;
        }

    }
}
