namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// What a picked framing member stands for: its frame, the opening it frames or the join it
    /// is a member of.
    /// </summary>
    public enum FrameType
    {
        Frame,
        Opening,
        Join
    }
}
