// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.IExternalApplication, an add-in the host starts and shuts down.
namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}
