/*
 * Runs the edit-elements action by configuring a Core object with the UI application, the class
 * name, a localized transaction name and an optional callback. It then starts Core and returns its
 * Result. Revit's Execute and outside callers share this path through the static Start method.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cEditElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        /// <summary>
        /// The calledFromCLT callback defaults to null and is passed straight to Core.
        /// </summary>
        public static Result Start(UIApplication uiApp, System.Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cEditElements),

                TransactionName = Localization.GetString("cChageOpeningParametersDEBUG"),

                CalledFromCLT = calledFromCLT
            };
            core.Start();
            return core.Result;
        }
    }
}
