// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIsElementTypeFilter, passes element types (or, inverted, instances).
namespace Autodesk.Revit.DB
{
    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter()
            : this(false)
        {
        }

        public ElementIsElementTypeFilter(bool inverted)
            : base(inverted)
        {
        }

        internal override bool Matches(Element element) => element is ElementType;
    }
}
