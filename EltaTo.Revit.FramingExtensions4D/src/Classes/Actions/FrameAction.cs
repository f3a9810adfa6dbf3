namespace EltaTo.Revit.FramingExtensions4D.Classes.Actions
{
    /// <summary>
    /// What framing does with a layer that is framed already: ask the user, frame it (anew),
    /// clear the host's frames and frame again, delete the frame and frame again, or update it.
    /// </summary>
    public enum FrameAction
    {
        PromtToSelectAction,
        Frame,
        ClearAndReFrame,
        DeleteAndReframe,
        Update
    }
}
