// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BoundingBoxIsInsideFilter, passes elements whose box lies inside an outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIsInsideFilter(Outline outline)
            : this(outline, 0.0, false)
        {
        }

        public BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted)
            : base(inverted)
        {
            _outline = outline;
            _tolerance = tolerance;
        }

        internal override bool Matches(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && _outline.Contains(box.Transform.OfPoint(box.Min), _tolerance) && _outline.Contains(box.Transform.OfPoint(box.Max), _tolerance);
        }
    }
}
