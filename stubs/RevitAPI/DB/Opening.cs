// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Opening, an opening cut in a wall, floor, roof or ceiling.
namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        public Opening(Document document)
            : base(document)
        {
        }
    }
}
