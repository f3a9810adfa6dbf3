// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyInstance, a placed family symbol.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        public FamilyInstance(Document document)
            : base(document)
        {
        }

        /// <summary>
        /// Whether the structural framing member joins other members at its start and end.
        /// </summary>
        internal bool[] JoinAllowedAtEnds { get; } = { true, true };

        public FamilySymbol Symbol
        {
            get => Document?.GetElement(GetTypeId()) as FamilySymbol;
            set
            {
                TypeId = value?.Id ?? ElementId.InvalidElementId;
                if (value != null && Category == null)
                    Category = value.Category;
            }
        }

        /// <summary>An instance is named after its type.</summary>
        public override string Name
        {
            get => Symbol?.Name ?? base.Name;
            set => base.Name = value;
        }

        public Element Host { get; set; }

        public Reference HostFace { get; set; }

        private XYZ _handOrientation = XYZ.BasisX;

        private XYZ _facingOrientation = XYZ.BasisY;

        /// <summary>The hand given; for a framing member placed along a line, the line's direction.</summary>
        public XYZ HandOrientation
        {
            get => MemberLine?.Direction ?? _handOrientation;
            set => _handOrientation = value;
        }

        /// <summary>
        /// The facing given; for a framing member placed along a line, across the line: level (the vertical crossed with
        /// the line, reversed while the facing is flipped) or, on an upright line, the facing given, turned about the line
        /// against its cross-section rotation.
        /// </summary>
        public XYZ FacingOrientation
        {
            get
            {
                Line line = MemberLine;
                if (line == null)
                    return _facingOrientation;
                XYZ level = XYZ.BasisZ.CrossProduct(line.Direction);
                XYZ across = level.GetLength() < 1e-9 ? _facingOrientation : FacingFlipped ? level.Normalize().Negate() : level.Normalize();
                double rotation = GetOrderedParameters().FirstOrDefault(p => p.Definition is InternalDefinition d
                    && d.BuiltInParameter == BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)?.AsDouble() ?? 0;
                return Transform.CreateRotation(line.Direction, -rotation).OfVector(across);
            }
            set => _facingOrientation = value;
        }

        /// <summary>
        /// The box given or of the geometry given; else, for a beam or brace placed along a line, the box of its section
        /// swept along the line: its "b" across the line along its facing and its "h" across both, centred on the line
        /// (read on the instance, else on its type).
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            Line line = MemberLine;
            if (BoundingBox != null || Geometry != null || line == null)
                return base.get_BoundingBox(view);
            XYZ width = FacingOrientation * SectionSize("b") / 2;
            XYZ depth = line.Direction.CrossProduct(FacingOrientation) * SectionSize("h") / 2;
            return GeometryTransforms.BoxOf(from end in new[] { line.GetEndPoint(0), line.GetEndPoint(1) }
                from w in new[] { width, width.Negate() }
                from d in new[] { depth, depth.Negate() }
                select (GeometryObject)Point.Create(end + w + d));
        }

        private double SectionSize(string name) => (LookupParameter(name) ?? Symbol?.LookupParameter(name))?.AsDouble() ?? 0;

        /// <summary>The line of a beam or brace placed along one.</summary>
        private Line MemberLine =>
            (StructuralType == StructuralType.Beam || StructuralType == StructuralType.Brace) && Location is LocationCurve { Curve: Line { IsBound: true } line }
                ? line
                : null;

        public bool HandFlipped { get; private set; }

        public bool FacingFlipped { get; private set; }

        public bool Mirrored { get; set; }

        public bool CanFlipHand { get; set; } = true;

        public bool CanFlipFacing { get; set; } = true;

        public bool CanFlipWorkPlane { get; set; } = true;

        public bool IsWorkPlaneFlipped { get; set; }

        public StructuralType StructuralType { get; set; } = StructuralType.NonStructural;

        /// <summary>
        /// The geometry given to the instance; else, for an instance placed along a line, one body along its line as it
        /// stands now. No family geometry is modelled: the body has no faces and the volume of a unit section.
        /// </summary>
        public override GeometryElement get_Geometry(Options options) =>
            Geometry ?? (Location is LocationCurve { Curve: { IsBound: true } curve }
                ? new GeometryElement(new GeometryObject[] { new Solid(new Face[0], new[] { new Edge(curve) }, curve.Length) })
                : null);

        public StructuralInstanceUsage StructuralUsage { get; set; } = StructuralInstanceUsage.Undefined;

        public StructuralMaterialType StructuralMaterialType { get; set; } = StructuralMaterialType.Undefined;

        public Element SuperComponent { get; set; }

        /// <summary>Ids of the instances nested in this one (whose SuperComponent is this).</summary>
        public ICollection<ElementId> GetSubComponentIds() =>
            Document == null
                ? new List<ElementId>()
                : Document.AllElements.OfType<FamilyInstance>().Where(fi => fi.SuperComponent != null && fi.SuperComponent.Id == Id).Select(fi => fi.Id).ToList();

        public Mechanical.Space Space { get; set; }

        public Architecture.Room Room { get; set; }

        internal Architecture.Room FromRoom { get; set; }

        internal Architecture.Room ToRoom { get; set; }

        public Architecture.Room get_FromRoom(Phase phase) => FromRoom;

        public Architecture.Room get_ToRoom(Phase phase) => ToRoom;

        public bool flipHand()
        {
            if (!CanFlipHand)
                return false;
            HandFlipped = !HandFlipped;
            _handOrientation = _handOrientation.Negate();
            return true;
        }

        public bool flipFacing()
        {
            if (!CanFlipFacing)
                return false;
            FacingFlipped = !FacingFlipped;
            _facingOrientation = _facingOrientation.Negate();
            return true;
        }
    }
}
