// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.Truss.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        public Truss(Document document)
            : base(document)
        {
        }
    }
}
