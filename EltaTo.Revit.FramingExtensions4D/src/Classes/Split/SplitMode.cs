namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// What happens to the plates at a frame join: they are split there, or shortened.
    /// </summary>
    public enum SplitMode
    {
        Split,
        Shorten
    }
}
