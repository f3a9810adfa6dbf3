/*
 * Hands the cSelectElementsInAllFrames action to Core from either entry point: Revit's interface
 * Execute or the static Execute. All Core setup sits in the static method, which starts Core and
 * returns its Result as the command outcome.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cSelectElementsInAllFrames : IExternalCommand
    {
        /// <summary>
        /// Forwards to the static overload so other code can start the same selection.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // Action is derived with nameof, so it always equals the class name and cannot drift
            // from it.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cSelectElementsInAllFrames),
                TransactionName = Localization.GetString("cSelectElementsInAllFrames"),
                
            };
            core.Start();
            return core.Result;
        }
    }
}
