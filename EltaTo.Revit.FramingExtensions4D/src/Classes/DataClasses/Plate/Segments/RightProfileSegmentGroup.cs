using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// The profile segments of the right part of a profile, from the frame's right end toward
    /// its top center point.
    /// </summary>
    public class RightProfileSegmentGroup<T> where T : ProfileSegment
    {
        public List<T> Segments { get; set; } = new List<T>();

        public int Count => Segments?.Count ?? 0;
    }
}
