// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementOwnerViewFilter, passes the elements owned by a view.
namespace Autodesk.Revit.DB
{
    public class ElementOwnerViewFilter : ElementQuickFilter
    {
        private readonly ElementId _viewId;

        public ElementOwnerViewFilter(ElementId viewId)
            : this(viewId, false)
        {
        }

        public ElementOwnerViewFilter(ElementId viewId, bool inverted)
            : base(inverted)
        {
            _viewId = viewId;
        }

        internal override bool Matches(Element element) => element.OwnerViewId == _viewId;
    }
}
