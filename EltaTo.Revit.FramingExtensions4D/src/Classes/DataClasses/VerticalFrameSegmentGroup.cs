using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The studs laid from one side of a frame toward its center, in the order they are placed.
    /// </summary>
    public class VerticalFrameSegmentGroup
    {
        public VerticalFrameSegmentGroup()
        {
        }

        public VerticalFrameSegmentGroup(FrameSide side, int number)
        {
            Side = side;
            Number = number;
        }

        public FrameSide Side { get; set; }

        public int Number { get; set; }

        public List<VerticalFrameSegment> Segments { get; set; } = new List<VerticalFrameSegment>();
    }
}
