/*
 * Gives a Core the application, its class name, a localized transaction name and an optional
 * callback, then starts it by one of two routes and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.Sheathing
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cModifyPartSplit : IExternalCommand
    {
        /// <summary>
        /// Revit's entry point passes no callback and true, so the Start route is taken.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Start(commandData.Application, null, true);

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cModifyPartSplit"),
                CalledFromCLT = calledFromCLT
            };

            // A true checkForLicence calls Start; false calls StartProtected instead, and
            // Core.Result is returned either way.
            if (checkForLicence)
                core.Start();
            else
                core.StartProtected();

            return core.Result;
        }
    }
}
