// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ModelLine, a straight model line.
namespace Autodesk.Revit.DB
{
    public class ModelLine : ModelCurve
    {
        public ModelLine(Document document)
            : base(document)
        {
        }
    }
}
