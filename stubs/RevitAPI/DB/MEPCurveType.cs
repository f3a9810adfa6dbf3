// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MEPCurveType.
namespace Autodesk.Revit.DB
{
    public class MEPCurveType : HostObjAttributes
    {
        public MEPCurveType(Document document)
            : base(document)
        {
        }
    }
}
