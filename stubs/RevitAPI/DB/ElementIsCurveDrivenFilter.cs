// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementIsCurveDrivenFilter, elements placed along a curve.
namespace Autodesk.Revit.DB
{
    public class ElementIsCurveDrivenFilter : ElementQuickFilter
    {
        /// <summary>
        /// Curve elements and elements located by a curve pass.
        /// </summary>
        public override bool PassesFilter(Element element) => element is CurveElement || element?.Location is LocationCurve;
    }
}
