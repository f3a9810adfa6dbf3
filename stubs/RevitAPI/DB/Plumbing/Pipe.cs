// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Plumbing.Pipe.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public Pipe(Document document)
            : base(document)
        {
        }
    }
}
