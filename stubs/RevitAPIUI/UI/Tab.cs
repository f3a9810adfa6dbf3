// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Tab, the host's own ribbon tabs.
namespace Autodesk.Revit.UI
{
    public enum Tab
    {
        AddIns = 0,
    }
}
