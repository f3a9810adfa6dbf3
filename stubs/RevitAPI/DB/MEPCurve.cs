// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MEPCurve.
namespace Autodesk.Revit.DB
{
    public class MEPCurve : HostObject
    {
        public MEPCurve(Document document)
            : base(document)
        {
        }
    }
}
