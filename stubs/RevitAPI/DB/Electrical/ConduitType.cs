// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Electrical.ConduitType.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Electrical
{
    public class ConduitType : MEPCurveType
    {
        public ConduitType(Document document)
            : base(document)
        {
        }
    }
}
