// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Area, an area of an area plan.
namespace Autodesk.Revit.DB
{
    public class Area : SpatialElement
    {
        public Area(Document document)
            : base(document)
        {
        }
    }
}
