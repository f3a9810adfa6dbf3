// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.IDockablePaneProvider, gives the content of a dockable pane.
namespace Autodesk.Revit.UI
{
    public interface IDockablePaneProvider
    {
    }
}
