// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ModelCurve, a model line or arc.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
        public ModelCurve(Document document)
            : base(document)
        {
        }
    }
}
