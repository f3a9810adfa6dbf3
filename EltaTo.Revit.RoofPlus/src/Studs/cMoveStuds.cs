/*
 * Configures a Core with the application, its class name, a localized transaction name and an
 * optional callback, then starts it by one of two routes and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cMoveStuds : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// Called from Revit, there is no callback and the flag is true, so core.Start is used.
        /// </summary>
        public static Result Execute(UIApplication uiApp) => Start(uiApp, null, true);

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cMoveStuds"),
                CalledFromCLT = calledFromCLT
            };

            // The flag picks the route: true calls Start, false calls StartProtected.
            if (checkForLicence)
                core.Start();
            else
                core.StartProtected();

            return core.Result;
        }

    }
}
