/*
 * Sets up a Core with the UIApplication, this class's name and a localized transaction name,
 * starts it and passes Core.Result back as the command's result.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSelectIdenticalPartsByLayerInLevel : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload lets other code run the command with just a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            // Action resolves to "cSelectIdenticalPartsByLayerInLevel" through reflection on the
            // method's declaring type.
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cSelectIdenticalPartsByLayerInLevel")
            };

            core.Start();

            return core.Result;
        }
    }
}
