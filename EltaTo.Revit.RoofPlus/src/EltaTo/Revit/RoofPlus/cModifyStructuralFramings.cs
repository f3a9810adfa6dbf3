/*
 * A Revit external command that hands the framing action to Core, along with a localized
 * transaction name. It runs Core and returns whatever result Core reports.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cModifyStructuralFramings : IExternalCommand
    {
        #region methods
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // The Action string must match the name Core expects, and the same string is the
            // localization key for the transaction name.
            Core core = new()
            {
                UiApp = commandData.Application,
                Action = "cModifyStructuralFramings",
                TransactionName = Ac.Mui.Localization.GetString("cModifyStructuralFramings")
            };
            core.Start();
            return core.Result;
        }
        #endregion
    }
}
