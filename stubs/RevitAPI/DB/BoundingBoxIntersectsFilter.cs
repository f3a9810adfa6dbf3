// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BoundingBoxIntersectsFilter, passes elements whose box meets an outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline)
            : this(outline, 0.0, false)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, bool inverted)
            : this(outline, 0.0, inverted)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance)
            : this(outline, tolerance, false)
        {
        }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted)
            : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        internal override bool Matches(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && _outline.Intersects(new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max)), _tolerance);
        }
    }
}
