// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SpatialElementTag, a tag of a room, area or space.
namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        public SpatialElementTag(Document document)
            : base(document)
        {
        }

        public XYZ TagHeadPosition { get; set; } = XYZ.Zero;

        public SpatialElementTagOrientation TagOrientation { get; set; } = SpatialElementTagOrientation.Horizontal;

        public bool HasLeader { get; set; }
    }
}
