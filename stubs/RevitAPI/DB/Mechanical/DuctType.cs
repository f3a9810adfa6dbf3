// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mechanical.DuctType.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctType : MEPCurveType
    {
        public DuctType(Document document)
            : base(document)
        {
        }
    }
}
