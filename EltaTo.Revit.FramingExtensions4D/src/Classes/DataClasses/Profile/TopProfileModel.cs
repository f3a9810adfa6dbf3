using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A top profile: its segments left and right of the top center point and the nodes between
    /// them.
    /// </summary>
    public class TopProfileModel
    {
        public LeftProfileSegmentGroup<TopProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<TopProfileSegment>();

        public List<TopProfileNode> ProfileNodes { get; set; } = new List<TopProfileNode>();
    }
}
