/*
 * Configures a Core with the application, its class name, the smart dimensions flag and a
 * localized transaction name, runs Start and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimOpenConfigurations : IExternalCommand
    {
        /// <summary>
        /// Forwards the UIApplication to the static overload.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)

        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimOpenConfigurations")
            };

            core.Start();

            // Revit receives whatever Result Core holds once Start has returned.
            return core.Result;
        }
    }
}
