/*
 * Builds a Core inside Execute, using this class's name for Action and the localization key. It
 * runs Start and returns Core.Result; there is no static entry point.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cUpdateFrameByMaxSpacing : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cUpdateFrameByMaxSpacing),
                TransactionName = Localization.GetString(nameof(cUpdateFrameByMaxSpacing))
            };

            core.Start();
            return core.Result;
        }
    }
}
