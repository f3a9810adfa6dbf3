namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// How studs are spaced along a frame: from its start, its end or both ends (free at both ends),
    /// a stud or a space in the center, the first or last stud centered, from the start with mixed
    /// spacings, or left to right (along the frame, or along the host's path). See
    /// SpacingTypeExtensions.
    /// </summary>
    public enum SpacingType
    {
        Start,
        End,
        Both,
        ElementInCenter,
        SpacingInCenter,
        FirstCentered,
        LastCentered,
        FreeBoth,
        StartMixedUp,
        LeftToRight,
        LeftToRightInFrameHostPath
    }
}
