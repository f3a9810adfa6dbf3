/*
 * Gives a Core the application, its class name, the smart dimensions flag and a localized
 * transaction name, starts it and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimModifyDimensions : IExternalCommand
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
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimModifyDimensions")
            };


            // Core.Start runs before Core.Result is returned.
            core.Start();
            return core.Result;
        }


    }
}
