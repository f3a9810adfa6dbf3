/*
 * Passes a Core the application, its class name, the smart dimensions flag and a localized
 * transaction name, runs Start and returns Core.Result.
 */
using System;
using EltaTo.Licensing;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimDimensionSelectedElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            // Action reads "cSDimDimensionSelectedElements" because reflection returns the class
            // that declares this method.
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimDimensionSelectedElements")
            };

            // Result is read only after Start returns.
            core.Start();
            return core.Result;
        }
    }
}
