// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BoundingBoxContainsPointFilter, passes elements whose box holds a point.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxContainsPointFilter : ElementQuickFilter
    {
        private readonly XYZ _point;
        private readonly double _tolerance;

        public BoundingBoxContainsPointFilter(XYZ point)
            : this(point, 0.0, false)
        {
        }

        public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted)
            : base(inverted)
        {
            _point = point;
            _tolerance = tolerance;
        }

        internal override bool Matches(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Max)).Contains(_point, _tolerance);
        }
    }
}
