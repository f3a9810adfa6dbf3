// Stand-in for the maker's platform library Ac.AppApi: an add-in that builds the menu of the
// platform's dockable pane.
using Ac.AppApi.Models.Menu;
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface IDocableMenuCreator
    {
        DocableMenu CreateDocableAplicationMenus(UIApplication uiApp);
    }
}
