/*
 * An external command that passes the running application to Core, labels the run with this
 * class's name and a localized transaction name, and reports Core's Result back to Revit.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// With TransactionMode.Manual Revit opens no transaction for the command, so any model change
    /// must come from transactions opened in the code it calls.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cAddExternalFreeFrameElement : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The ribbon entry point forwards to the static method so both launch paths share one
            // setup.
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Also started from the floating menus; the work runs in Core behind the licence check.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cAddExternalFreeFrameElement),
                TransactionName = Localization.GetString("cAddExternalFreeFrameElement"),
            };
            core.Start();
            return core.Result;
        }
    }
}
