/*
 * Configures a Core with the application, its class name and a localized transaction name, runs
 * Start and returns Core.Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cDeletePlates : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload can be called with only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cDeletePlates")
            };

            // Result is read after Start returns.
            core.Start();
            return core.Result;
        }
    }
}
