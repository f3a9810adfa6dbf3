// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.DockablePaneId, the id of a dockable pane.
using System;

namespace Autodesk.Revit.UI
{
    public class DockablePaneId
    {
        public DockablePaneId(Guid value)
        {
            Guid = value;
        }

        public Guid Guid { get; }
    }
}
