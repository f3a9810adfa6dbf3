/*
 * Configures a Core with the application, its class name, the smart dimensions flag and a
 * localized transaction name, then runs Start and returns Core.Result.
 */
using System;
using EltaTo.Licensing;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimDeleteDimensions : IExternalCommand
    {
        /// <summary>
        /// Forwards commandData.Application to the static overload.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)

        {
            // Core receives IsSmartDimensionsCommand = true alongside the usual properties.
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimDeleteDimensions")
            };

            core.Start();
            return core.Result;
        }
    }
}
