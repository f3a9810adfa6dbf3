// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.RebarShape, the shape a rebar is bent to.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarShape : ElementType
    {
        public RebarShape(Document document)
            : base(document)
        {
        }
    }
}
