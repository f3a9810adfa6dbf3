using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A bottom profile: its segments left and right of the center and the nodes between them.
    /// </summary>
    public class BottomProfileModel
    {
        public LeftProfileSegmentGroup<BottomProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();

        public List<BottomProfileNode> ProfileNodes { get; set; } = new List<BottomProfileNode>();

        /// <summary>
        /// The uncut segments of the bottom plates that run over openings, each once.
        /// </summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            return (LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>())
                .Concat(RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>())
                .Select(x => x?.UnCutSegment)
                .Where(x => x != null)
                .GroupBy(x => x.UID)
                .Select(x => x.First())
                .ToList();
        }
    }
}
