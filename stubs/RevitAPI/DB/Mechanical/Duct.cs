// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mechanical.Duct.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        public Duct(Document document)
            : base(document)
        {
        }
    }
}
