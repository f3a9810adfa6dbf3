namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How a member on the right side of a frame is turned to face like its left side counterpart.
    /// </summary>
    public enum RightSideRotateType
    {
        None,
        Rotate,
        Flip
    }
}
