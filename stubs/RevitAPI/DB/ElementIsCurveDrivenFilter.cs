// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIsCurveDrivenFilter, passes elements located by a curve.
namespace Autodesk.Revit.DB
{
    public class ElementIsCurveDrivenFilter : ElementQuickFilter
    {
        public ElementIsCurveDrivenFilter()
            : this(false)
        {
        }

        public ElementIsCurveDrivenFilter(bool inverted)
            : base(inverted)
        {
        }

        internal override bool Matches(Element element) => element.Location is LocationCurve;
    }
}
