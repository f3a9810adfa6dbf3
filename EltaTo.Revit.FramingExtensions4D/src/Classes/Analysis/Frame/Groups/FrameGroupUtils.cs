namespace EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    /// <summary>
    /// Settings of the frames groups: hosts framed alike, whose frames are copied from one to the
    /// others.
    /// </summary>
    public static partial class FrameGroupUtils
    {
        /// <summary>
        /// Whether details are added to the frames of a group as well; the frames group menu ticks
        /// it on and off, and it keeps its value for the session.
        /// </summary>
        public static bool AddDetails { get; set; }
    }
}
