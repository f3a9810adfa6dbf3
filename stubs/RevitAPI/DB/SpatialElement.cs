// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SpatialElement.
namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        public SpatialElement(Document document)
            : base(document)
        {
        }
    }
}
