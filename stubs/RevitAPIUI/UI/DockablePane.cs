// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.DockablePane, a dockable window of the host.
namespace Autodesk.Revit.UI
{
    public class DockablePane
    {
        private bool _shown;

        public DockablePane(DockablePaneId id)
        {
            Id = id;
        }

        public DockablePaneId Id { get; }

        public bool IsShown() => _shown;

        public void Show() => _shown = true;

        public void Hide() => _shown = false;
    }
}
