/*
 * Command that opens an update address through HttpLinkLauncher. The address is the current
 * component's UpdateUrl parameter when that is non-null, otherwise the static UpdateUrl field.
 */
using System.Windows.Forms;
using Ac.Gui.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cUpdate : IExternalCommand
    {
        public static string UpdateUrl = @"http://www.update-portal.example/Roof-download-page/";
    
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetUpdateURL());
            // Succeeded is returned whenever OpenLink returns without throwing.
            return Result.Succeeded;
        }

        public static string GetUpdateURL()
        {
            // The parameter is read twice; only a null value falls back to the field.
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
            }
            return UpdateUrl;
        }

    }
}
