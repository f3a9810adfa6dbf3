/*
 * Gives a Core the application, its class name, a localized transaction name and an optional
 * callback, starts it by one of two routes chosen by a flag, and returns Core.Result.
 */
using System;
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cRestoreMovedStuds : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The defaults apply, so runs from Revit get no callback and take the Start route.
        /// </summary>
        public static Result Execute(UIApplication uiApp) => Start(uiApp);

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cRestoreMovedStuds"),
                CalledFromCLT = calledFromCLT,
            };

            // checkForLicence selects Start or StartProtected.
            if (checkForLicence)
                core.Start();
            else
                core.StartProtected();

            return core.Result;
        }


    }
}
