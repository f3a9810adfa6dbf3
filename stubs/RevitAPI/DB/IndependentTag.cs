// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IndependentTag, a tag of an element.
namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        public IndependentTag(Document document)
            : base(document)
        {
        }

        public XYZ TagHeadPosition { get; set; } = XYZ.Zero;

        public TagOrientation TagOrientation { get; set; } = TagOrientation.Horizontal;

        public bool HasLeader { get; set; }

        public LeaderEndCondition LeaderEndCondition { get; set; } = LeaderEndCondition.Attached;
    }
}
