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

        public static IndependentTag Create(Document document, ElementId symbolId, ElementId ownerDBViewId, Reference referenceToTag,
            bool addLeader, TagOrientation tagOrientation, XYZ pnt) =>
            new IndependentTag(document)
            {
                TypeId = symbolId,
                OwnerViewId = ownerDBViewId,
                HasLeader = addLeader,
                TagOrientation = tagOrientation,
                TagHeadPosition = pnt,
            };
    }
}
