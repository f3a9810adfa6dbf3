namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// Whether the plates of two joined frames are cut to a miter or butt against each other.
    /// </summary>
    public enum FrameJoinMiterType
    {
        NonMiter,
        Miter
    }
}
