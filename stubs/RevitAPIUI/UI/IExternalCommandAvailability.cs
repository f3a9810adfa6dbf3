// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.IExternalCommandAvailability, tells whether a command is enabled.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
