/*
 * Configures a Core with the application, its class name, a localized transaction name and an
 * optional callback, then starts it by one of two routes and returns Core.Result.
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

    public class cRestoreDeletedElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// Start's defaults apply here: no callback, and checkForLicence is true.
        /// </summary>
        public static Result Execute(UIApplication uiApp) => Start(uiApp);


        public static Result Start(UIApplication uiApp, Action calledFromCLT = null,
            bool checkForLicence = true)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cRestoreDeletedElements"),
                CalledFromCLT = calledFromCLT,
            };

            // True calls Start and false calls StartProtected; Core.Result is read either way.
            if (checkForLicence)
                core.Start();
            else
                core.StartProtected();

            return core.Result;
        }

    }
}
