/*
 * Sets up a Core with the application, its class name and a localized transaction name, runs Start
 * and returns Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Workshop
{
    /// <summary>
    /// Revit reads read-only transaction mode and manual regeneration from these attributes.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cElementNumberingSetup : IExternalCommand
    {
        /// <summary>
        /// Forwards commandData.Application to the static overload.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cElementNumberingSetup")
            };

            core.Start();

            return core.Result;
        }

    }
}
