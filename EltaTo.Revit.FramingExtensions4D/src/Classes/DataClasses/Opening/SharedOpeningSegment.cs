using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A piece of the top or bottom edge of joined openings and the UIDs of the openings that
    /// share it.
    /// </summary>
    public class SharedOpeningSegment
    {
        public List<string> SharedBetween { get; set; } = new List<string>();

        public FrameOpeningSegment Segment { get; set; } = new FrameOpeningSegment();
    }
}
