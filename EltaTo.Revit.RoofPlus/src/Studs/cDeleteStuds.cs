/*
 * Gives a Core the application, its class name and a localized transaction name, starts it and
 * returns Core.Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cDeleteStuds : IExternalCommand
    {
        /// <summary>
        /// Forwards commandData.Application.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            // Action reflects to "cDeleteStuds", and the localization key uses the same text.
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cDeleteStuds")
            };

            core.Start();
            return core.Result;
        }
    }
}
