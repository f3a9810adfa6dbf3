/*
 * Builds a Core inside Execute with this class's name as Action and a localized transaction name.
 * It starts Core and returns Core.Result; nothing outside Revit's call can start it.
 */
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cSaveOpeningConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cSaveOpeningConfiguration),
                TransactionName = Localization.GetString("cSaveOpeningConfiguration")
            };

            core.Start();
            return core.Result;
        }
    }
}
