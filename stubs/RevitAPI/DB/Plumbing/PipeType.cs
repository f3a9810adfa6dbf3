// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Plumbing.PipeType.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeType : MEPCurveType
    {
        public PipeType(Document document)
            : base(document)
        {
        }
    }
}
