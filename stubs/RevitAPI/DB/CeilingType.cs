// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CeilingType.
namespace Autodesk.Revit.DB
{
    public class CeilingType : HostObjAttributes
    {
        public CeilingType(Document document)
            : base(document)
        {
        }
    }
}
