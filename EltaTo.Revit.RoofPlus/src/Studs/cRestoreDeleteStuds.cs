/*
 * Passes a Core the application, its class name and a localized transaction name, starts it and
 * returns Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cRestoreDeleteStuds : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload runs the same path with only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            // Action comes from reflection on the declaring class, here "cRestoreDeleteStuds".
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cRestoreDeleteStuds")
            };

            core.Start();

            return core.Result;
        }



    }
}
