/*
 * Fills a Core with the application, its class name, a localized transaction name and an optional
 * callback, runs Start and returns Core.Result.
 */
using System;

namespace EltaTo.Revit.RoofPlus.Commands.Workshop
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cFrameHostNumbering : IExternalCommand
    {
        /// <summary>
        /// Revit's entry point calls Start with calledFromCLT left null.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Start(commandData.Application);

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            // Action reflects to "cFrameHostNumbering".
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cFrameHostNumbering"),
                CalledFromCLT = calledFromCLT
            };

            core.Start();

            return core.Result;
        }
    }
}
