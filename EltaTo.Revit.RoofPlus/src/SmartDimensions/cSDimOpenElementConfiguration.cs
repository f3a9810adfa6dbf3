/*
 * Sets up a Core with the application, its class name, IsSmartDimensionsCommand true and a
 * localized transaction name, calls Start and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimOpenElementConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// Other code can call this with only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)

        {
            // The localization key and the reflected Action are both the class name.
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimOpenElementConfiguration")
            };

            core.Start();
            return core.Result;
        }
    }
}
