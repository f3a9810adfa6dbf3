// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.Rebar; it keeps the id of its shape
// and the presentation mode it is shown with in each view.
using System.Collections.Generic;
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

        private readonly Dictionary<ElementId, RebarPresentationMode> _presentationModes = new Dictionary<ElementId, RebarPresentationMode>();

        /// <summary>Which bars of the set a view shows; all of them until set.</summary>
        public RebarPresentationMode GetPresentationMode(View view) =>
            _presentationModes.TryGetValue(view.Id, out var mode) ? mode : RebarPresentationMode.All;

        public void SetPresentationMode(View view, RebarPresentationMode presentationMode) =>
            _presentationModes[view.Id] = presentationMode;
    }
}
