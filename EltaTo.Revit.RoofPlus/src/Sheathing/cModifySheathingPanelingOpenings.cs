/*
 * Builds a Core inside the instance Execute from commandData's application, this class's name and
 * a localized transaction name, runs Start and returns Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Sheathing
{
    [Transaction(TransactionMode.ReadOnly)]

    public class cModifySheathingPanelingOpenings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Here GetCurrentMethod is the instance Execute, and its declaring type gives
            // "cModifySheathingPanelingOpenings".
            var core = new Core
            {
                // Commands Properties
                UiApp = commandData.Application,
                Action = MethodBase.GetCurrentMethod()!.DeclaringType?.Name,
                TransactionName = Mui.Localization.GetString("cModifySheathingPanelingOpenings")
            };
            
            core.Start();
            return core.Result;
        }
    }
}
