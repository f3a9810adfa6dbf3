/*
 * Builds a Core from the application, this class's name and a localized transaction name, starts
 * it and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Select
{
    /// <summary>
    /// Revit reads read-only transaction mode and manual regeneration from these attributes.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]

    public class cSelectPartsByLayerInLevel : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) => Execute(commandData.Application);

        /// <summary>
        /// The static overload can be called with only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                // Commands Properties
                UiApp = uiApp,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cSelectPartsByLayerInLevel")
            };

            core.Start();

            return core.Result;
        }

    }
}
