namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The frame whose vertical lines free vertical noggings are laid by: the frame itself or
    /// the main frame it aligns with.
    /// </summary>
    public enum FrameSource
    {
        CurrentFrame,
        MainFrame
    }
}
