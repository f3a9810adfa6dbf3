// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.Rebar.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        public Rebar(Document document)
            : base(document)
        {
        }
    }
}
