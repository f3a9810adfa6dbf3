/*
 * Command that builds a Core inside Execute, using this class's name for both Action and the
 * localization key. It runs Start and returns Core.Result; no static entry point exists.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cOpenDimensioningPlane : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cOpenDimensioningPlane),
                TransactionName = Localization.GetString(nameof(cOpenDimensioningPlane))
            };

            core.Start();
            return core.Result;
        }
    }
}
