// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIntersectsSolidFilter, passes elements whose boxes meet a solid's box (no solid modelling).
namespace Autodesk.Revit.DB
{
    public class ElementIntersectsSolidFilter : ElementSlowFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid)
            : this(solid, false)
        {
        }

        public ElementIntersectsSolidFilter(Solid solid, bool inverted)
            : base(inverted)
        {
            _solid = solid;
        }

        internal override bool Matches(Element element)
        {
            BoundingBoxXYZ a = _solid.GetBoundingBox(), b = element.get_BoundingBox(null);
            return a != null && b != null && Outline.Of(a).Intersects(Outline.Of(b), 0.0);
        }
    }
}
