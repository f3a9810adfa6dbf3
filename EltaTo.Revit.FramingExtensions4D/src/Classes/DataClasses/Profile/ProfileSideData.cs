namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// What the plates of one profile side (top plates, top cover, bottom plates, bottom pad) are
    /// laid with: the host kind and slope, whether they turn with the slope, their offset from the
    /// profile, and the width the side takes across the profile.
    /// </summary>
    public class ProfileSideData
    {
        public FrameHostType FrameHostType { get; set; }

        public double FrameHostSlope { get; set; }

        public bool RotateBySlope { get; set; }

        public double Offset { get; set; }

        /// <summary>
        /// The width the plates of this side take across the profile.
        /// </summary>
        public double SideWidth { get; set; }

        /// <summary>
        /// The height of all the rows of plates of this side together, measured across the
        /// profile.
        /// </summary>
        public double GetTotalHeight()
        {
            return SideWidth;
        }
    }
}
