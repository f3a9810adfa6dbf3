using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The family search of the search controls: MSearchManager run on the active document of the
    /// application.
    /// </summary>
    public class SearchManager : MSearchManager
    {
        public SearchManager(HashSet<ElementId> families, MSearchRequestManager searchSettings, UIApplication uiApp)
            : base(families, searchSettings, uiApp, uiApp.ActiveUIDocument.Document)
        {
        }
    }
}
