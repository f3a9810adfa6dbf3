/*
 * Builds a Core from the application, its class name and a localized transaction name, calls Start
 * and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Workshop
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cMarkAllFramesByNumberingSetup : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload can be called with only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            // The localization key and the reflected Action are both
            // "cMarkAllFramesByNumberingSetup".
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cMarkAllFramesByNumberingSetup")
            };

            core.Start();

            return core.Result;
        }

    }
}
