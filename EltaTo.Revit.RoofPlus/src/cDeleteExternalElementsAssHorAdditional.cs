/*
 * Dispatches a delete action through Core: the class name selects the action and keys the
 * localized transaction name, then Core is started and its Result becomes the command's return
 * value.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cDeleteExternalElementsAssHorAdditional : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(
            Autodesk.Revit.UI.ExternalCommandData commandData,
            ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // The message and elements parameters are ignored; only the UIApplication is passed
            // on.
            return Execute(commandData.Application);
        }

        public static Autodesk.Revit.UI.Result Execute(
            Autodesk.Revit.UI.UIApplication uiApp)
        {
            var core = new Core()
            {
                UiApp = uiApp,
                Action = nameof(cDeleteExternalElementsAssHorAdditional),
                TransactionName = Localization.GetString(nameof(cDeleteExternalElementsAssHorAdditional))
            };

            core.Start();
            
            return core.Result;
        }
    }
}
