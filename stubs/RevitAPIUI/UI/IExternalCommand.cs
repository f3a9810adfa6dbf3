// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.IExternalCommand, a command the host runs from the ribbon.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
