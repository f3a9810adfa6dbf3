// Stand-in for the maker's platform library Ac.AppApi: a command the platform can start on the host
// application and get the host's result back from.
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }
}
