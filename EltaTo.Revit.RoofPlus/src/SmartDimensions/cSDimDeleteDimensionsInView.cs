/*
 * Hands a Core the application, its class name, the smart dimensions flag and a localized
 * transaction name, starts it and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.SmartDimensions
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSDimDeleteDimensionsInView : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            // The transaction name is looked up by key in Mui.Localization, while Action comes
            // from reflection on this class.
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
