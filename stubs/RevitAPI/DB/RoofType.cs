// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RoofType.
namespace Autodesk.Revit.DB
{
    public class RoofType : HostObjAttributes
    {
        public RoofType(Document document)
            : base(document)
        {
        }
    }
}
