/*
 * Runs the select-hosts-in-model-group action through a Core object. It is reachable from Revit's
 * Execute or from a static overload that needs only a UIApplication. Both paths reach the same
 * Core setup, start and Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cSelectHostsInModelGroup : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Forwards to the static overload below, so code holding only a UIApplication gets the
            // same behavior.
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cSelectHostsInModelGroup),
                TransactionName = Localization.GetString("cSelectHostsInModelGroup"),
            };
            core.Start();
            return core.Result;
        }
    }
}
