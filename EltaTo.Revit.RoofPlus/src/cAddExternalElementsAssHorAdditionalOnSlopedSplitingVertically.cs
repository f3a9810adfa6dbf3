/*
 * Runs the Core-driven flow with this class name as both the action key and the key for the
 * localized transaction name; Revit's interface call goes to the static Execute, which starts Core
 * and returns its Result.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically : Autodesk.Revit.UI.IExternalCommand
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
            var core = new Core()
            {
                UiApp = uiApp,
                Action = nameof(cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically),
                TransactionName = Localization.GetString(nameof(cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically))
            };

            // The properties are set before starting, and Result is read only once Start returns.
            core.Start();
            
            return core.Result;
        }
    }
}
