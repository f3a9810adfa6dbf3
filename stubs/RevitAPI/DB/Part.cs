// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Part, a part divided from a host element's layer.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        public Part(Document document)
            : base(document)
        {
        }

        private readonly Dictionary<Face, double> _faceOffsets = new Dictionary<Face, double>();

        public ElementId OriginalCategoryId { get; set; } = ElementId.InvalidElementId;

        public bool Excluded { get; set; }

        /// <summary>The host or part this part was made from.</summary>
        internal ElementId SourceId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The part maker that made this part.</summary>
        internal ElementId MakerId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The elements this part was made from: its source, or the parts merged into it.</summary>
        public ICollection<LinkElementId> GetSourceElementIds()
        {
            if (SourceId != ElementId.InvalidElementId)
                return new List<LinkElementId> { new LinkElementId(SourceId) };
            var maker = Document.GetElement(MakerId) as PartMaker;
            return maker == null ? new List<LinkElementId>() : maker.SourceIds.Select(id => new LinkElementId(id)).ToList();
        }

        public bool CanOffsetFace(Face face) => face is PlanarFace;

        public double GetFaceOffset(Face face) => _faceOffsets.TryGetValue(face, out double offset) ? offset : 0;

        public void SetFaceOffset(Face face, double offset) => _faceOffsets[face] = offset;
    }
}
