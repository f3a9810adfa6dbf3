/*
 * Sends the cRemoveFromFramesGroup action to Core as a Revit external command. The instance
 * Execute only unwraps the UIApplication, and the static Execute sets the action name and
 * localized transaction name, starts Core and returns its Result.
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
    public class cRemoveFromFramesGroup : IExternalCommand
    {
        /// <summary>
        /// Forwards to the static Execute so removal can also be started from code.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Overloads the interface method by parameter list, so it can be called without creating
        /// an instance of the command.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cRemoveFromFramesGroup),
                TransactionName = Localization.GetString("cRemoveFromFramesGroup"),
                
            };
            core.Start();
            return core.Result;
        }
    }
}
