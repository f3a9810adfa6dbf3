/*
 * Hands a Core the application, its class name and a localized transaction name, calls Start and
 * returns Core.Result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Studs
{
    /// <summary>
    /// These attributes set read-only transaction mode and manual regeneration for Revit.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cFlipStuds : IExternalCommand
    {
        /// <summary>
        /// Forwards the UIApplication to the static overload.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cFlipStuds")
            };

            core.Start();
            return core.Result;
        }
    }
}
