/*
 * Command that builds a Core in Execute with this class's name as Action and a localized
 * transaction name. It runs Start and returns Core.Result.
 */
using Ac.Mui;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cWorkshopDrawingConfig : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cWorkshopDrawingConfig),
                TransactionName = Localization.GetString("cWorkshopDrawingConfig")
            };

            core.Start();
            return core.Result;
        }
    }
}
