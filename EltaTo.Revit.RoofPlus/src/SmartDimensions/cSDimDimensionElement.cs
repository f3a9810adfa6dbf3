/*
 * Configures a Core with the application, its class name, IsSmartDimensionsCommand set true and a
 * localized transaction name, then runs Start and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimDimensionElement : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload runs the same path with just a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)

        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimDimensionElement")
            };

            core.Start();
            return core.Result;
        }
    }
}
