/*
 * Configures a Core with the application, its class name and a localized transaction name, runs
 * Start and returns the Result that Core then holds.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    /// <summary>
    /// Revit reads read-only transaction mode and manual regeneration from these attributes.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSelectIdenticalPartsByLayerInProject : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cSelectIdenticalPartsByLayerInProject")
            };

            core.Start();

            // Revit receives whatever Result Core holds after Start.
            return core.Result;
        }
    }
}
