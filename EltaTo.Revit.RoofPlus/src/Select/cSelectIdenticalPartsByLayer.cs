/*
 * Implements a Revit command by filling a Core with the UIApplication, its own class name and a
 * localized transaction name, running Core.Start and returning Core.Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSelectIdenticalPartsByLayer : IExternalCommand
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
                TransactionName = Mui.Localization.GetString("cSelectIdenticalPartsByLayer")
            };

            // Core.Result is read only after Start has returned.
            core.Start();

            return core.Result;
        }
    }
}
