// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.IExternalEventHandler, work the host runs when an external event is raised.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }
}
