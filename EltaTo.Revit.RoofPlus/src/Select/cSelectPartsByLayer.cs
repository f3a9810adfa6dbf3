/*
 * Hands a Core the application, this class's name and a localized transaction name, calls Start
 * and returns Core.Result to Revit.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSelectPartsByLayer : IExternalCommand
    {
        /// <summary>
        /// Passes on the UIApplication, so the Revit entry point and the static overload share one
        /// path.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cSelectPartsByLayer")
            };

            core.Start();

            return core.Result;
        }

    }
}
