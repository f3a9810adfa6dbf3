/*
 * Fills a Core with the application, its class name, a localized transaction name and an optional
 * callback, runs Start and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cDeleteElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// Execute goes through Start with no callback.
        /// </summary>
        public static Result Execute(UIApplication uiApp) => Start(uiApp);

        /// <summary>
        /// calledFromCLT defaults to null, and the Revit entry point never supplies one.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {

            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cDeleteElements"),
                CalledFromCLT = calledFromCLT
            };

            core.Start();

            return core.Result;
        }
    }
}
