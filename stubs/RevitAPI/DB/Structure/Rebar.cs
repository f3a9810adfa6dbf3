// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.Rebar; it keeps the id of its shape.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        public Rebar(Document document)
            : base(document)
        {
        }

        /// <summary>The id of the rebar's shape.</summary>
        public ElementId ShapeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetShapeId() => ShapeId;
    }
}
