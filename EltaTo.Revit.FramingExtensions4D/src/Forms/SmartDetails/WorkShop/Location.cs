namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Side of the host on which a detail is placed.
    /// </summary>
    public enum Location
    {
        Top,
        Bottom,
        TopAndBottom,
        Left,
        Right,
        LeftAndRight,
        Start,
        End,
        StartAndEnd,
        Above,
        Below,
        RightFull,
        HostStart,
        HostEnd,
        BeamLengthX,
        BeamSideY,
        BeamHeightZ
    }
}
