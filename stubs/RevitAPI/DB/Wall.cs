// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Wall, a wall.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public Wall(Document document)
            : base(document)
        {
        }

        public WallType WallType
        {
            get => Document?.GetElement(GetTypeId()) as WallType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }

        public double Width => WallType?.Width ?? 0;

        public bool Flipped { get; private set; }

        /// <summary>The exterior side: the left of the location line seen from above.</summary>
        public XYZ Orientation
        {
            get
            {
                XYZ direction = (Location as LocationCurve)?.Curve is Line line ? line.Direction : XYZ.BasisX;
                XYZ outward = XYZ.BasisZ.CrossProduct(direction).Negate().Normalize();
                return Flipped ? outward.Negate() : outward;
            }
        }

        public bool Flip()
        {
            Flipped = !Flipped;
            return true;
        }
    }
}
