// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Electrical.CableTrayType.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Electrical
{
    public class CableTrayType : MEPCurveType
    {
        public CableTrayType(Document document)
            : base(document)
        {
        }
    }
}
