// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveElement, an element drawn along a curve.
namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        public CurveElement(Document document)
            : base(document)
        {
        }

        public Curve GeometryCurve { get; set; }

        public SketchPlane SketchPlane { get; set; }
    }
}
