namespace EltaTo.Revit.FramingExtensions4D.Frame
{
    /// <summary>
    /// The side of a frame an element or setting belongs to: the frame ends (Left, Right), the
    /// middle, both sides of an opening, and the placement codes of the old join settings
    /// (FrameSideUtilities.GetSide maps the codes to these values).
    /// </summary>
    public enum FrameSide
    {
        Undefined,
        Left,
        Right,
        Center,
        LeftAndRight,
        Sided,
        Automatic,
        ExternalAutomatic,
        Distance,
        AutomaticSideAndExternalHorizontalCenter
    }
}
