// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIntersectsElementFilter, passes elements whose boxes meet another element (no solid modelling).
namespace Autodesk.Revit.DB
{
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
        private readonly Element _element;

        public ElementIntersectsElementFilter(Element element)
            : this(element, false)
        {
        }

        public ElementIntersectsElementFilter(Element element, bool inverted)
            : base(inverted)
        {
            _element = element;
        }

        internal override bool Matches(Element element)
        {
            if (element.Id == _element.Id)
                return false;
            BoundingBoxXYZ a = _element.get_BoundingBox(null), b = element.get_BoundingBox(null);
            return a != null && b != null && Outline.Of(a).Intersects(Outline.Of(b), 0.0);
        }
    }
}
