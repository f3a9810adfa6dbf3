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

        /// <summary>
        /// The box of the tag's label, placed at its head: the tag type's box is taken as the label's extent about the type's
        /// origin; a type without one gives the head point alone. A box given to the tag itself is kept.
        /// </summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            if (BoundingBox != null)
                return BoundingBox;
            BoundingBoxXYZ label = Document?.GetElement(GetTypeId())?.BoundingBox;
            return label == null
                ? new BoundingBoxXYZ { Min = TagHeadPosition, Max = TagHeadPosition }
                : new BoundingBoxXYZ { Min = TagHeadPosition + label.Min, Max = TagHeadPosition + label.Max };
        }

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
