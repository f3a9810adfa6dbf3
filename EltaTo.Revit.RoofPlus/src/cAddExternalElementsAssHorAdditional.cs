/*
 * Each entry point builds a Core with the Revit application, this class name as its action and a
 * localized transaction name keyed by that name, then starts it and returns its Result. Revit's
 * interface call and the static Execute both end in Start, which also takes an optional callback.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cAddExternalElementsAssHorAdditional : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
            Autodesk.Revit.UI.ExternalCommandData commandData,
            ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Autodesk.Revit.UI.Result Execute(
            Autodesk.Revit.UI.UIApplication uiApp)
        {
            return Start(uiApp);
        }
        
        public static Autodesk.Revit.UI.Result Start(
            Autodesk.Revit.UI.UIApplication uiApp, System.Action calledFromCLT = null)
        {
            var core = new Core()
            {
                UiApp = uiApp,
                Action = nameof(cAddExternalElementsAssHorAdditional),
                TransactionName = Localization.GetString(nameof(cAddExternalElementsAssHorAdditional))
            };
            
            // Assigned before Start so it is in place for the run; it stays null unless a caller
            // supplies it.
            core.CalledFromCLT = calledFromCLT;
            
            core.Start();
            
            return core.Result;
        }
    }
}
