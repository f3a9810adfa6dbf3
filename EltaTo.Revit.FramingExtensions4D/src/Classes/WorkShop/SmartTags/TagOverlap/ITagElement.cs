using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    /// <summary>
    /// A tag of any kind (independent tag, room tag, multi-reference annotation) as the tagging
    /// and the overlap fixing place it: its element, leader, head position, orientation, type and
    /// box in a view.
    /// </summary>
    public interface ITagElement
    {
        Element GetElement();

        bool HasLeader { get; set; }

        LeaderEndCondition LeaderEndCondition { get; set; }

        XYZ TagHeadPosition { get; set; }

        int TagOrientation { get; set; }

        ElementId ChangeTypeId(ElementId typeId);

        BoundingBoxXYZ get_BoundingBox(View v);
    }
}
