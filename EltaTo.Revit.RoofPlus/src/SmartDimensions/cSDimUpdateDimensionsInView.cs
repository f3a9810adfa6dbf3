/*
 * Builds a Core from the application, its class name, the smart dimensions flag and a localized
 * transaction name, runs Start and returns its Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    /// <summary>
    /// Revit reads read-only transaction mode and manual regeneration from these attributes.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSDimUpdateDimensionsInView : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                IsSmartDimensionsCommand = true,
                TransactionName = Mui.Localization.GetString("cSDimUpdateDimensionsInView")
            };


            core.Start();
            return core.Result;
        }


    }
}
