using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Studs laid on both sides of an opening, each side from the opening outward.
    /// </summary>
    public class TrimmerStudManager
    {
        public VerticalFrameSegmentGroup LeftStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Left, 0);

        public VerticalFrameSegmentGroup RightStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Right, 0);

        public List<VerticalFrameSegment> GetLeftSegments()
        {
            return GetSegments(LeftStuds);
        }

        public List<VerticalFrameSegment> GetRightSegments()
        {
            return GetSegments(RightStuds);
        }

        /// <summary>
        /// The studs of the left side, then those of the right side.
        /// </summary>
        public List<VerticalFrameSegment> GetAllSegments()
        {
            return GetLeftSegments().Concat(GetRightSegments()).ToList();
        }

        /// <summary>
        /// The members of the studs of the side, or of both sides when none is given.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, FrameSide? side)
        {
            var segments = side == FrameSide.Left ? GetLeftSegments() : side == FrameSide.Right ? GetRightSegments() : GetAllSegments();
            return segments.SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        private static List<VerticalFrameSegment> GetSegments(VerticalFrameSegmentGroup group)
        {
            return (group?.Segments ?? new List<VerticalFrameSegment>()).Where(x => x != null).ToList();
        }
    }
}
