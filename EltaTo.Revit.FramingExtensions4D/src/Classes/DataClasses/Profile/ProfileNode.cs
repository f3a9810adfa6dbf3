using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A point of the top or bottom profile between two plate segments, by their UIDs, with the
    /// ridge studs placed there.
    /// </summary>
    public class ProfileNode
    {
        public string UID { get; set; } = Guid.NewGuid().ToString();

        public string LeftSegmentUID { get; set; }

        public string RightSegmentUID { get; set; }

        public Ridge Ridge { get; set; }

        /// <summary>
        /// True where the node was taken out of the profile: its ridge studs are removed.
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// True where the profile turns a corner at the node, so a vertical stud stands there.
        /// </summary>
        public bool NeedsVerticalStud { get; set; }

        /// <summary>
        /// True on the nodes whose ridge reaches farthest out of the frame: the highest of the top
        /// profile, the lowest of the bottom profile.
        /// </summary>
        public bool IsHighestRidge { get; set; }
    }
}
