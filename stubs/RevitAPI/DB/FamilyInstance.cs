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

        public XYZ HandOrientation { get; set; } = XYZ.BasisX;

        public XYZ FacingOrientation { get; set; } = XYZ.BasisY;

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
            HandOrientation = HandOrientation.Negate();
            return true;
        }

        public bool flipFacing()
        {
            if (!CanFlipFacing)
                return false;
            FacingFlipped = !FacingFlipped;
            FacingOrientation = FacingOrientation.Negate();
            return true;
        }
    }
}
