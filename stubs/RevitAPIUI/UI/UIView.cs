// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIView, an open view window.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        public UIView(ElementId viewId)
        {
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        public void Close()
        {
        }
    }
}
