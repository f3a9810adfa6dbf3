namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Which profile nodes a ridge is taken from: the top profile, the bottom profile or both.
    /// </summary>
    public enum RidgeType
    {
        Any,
        Top,
        Bottom
    }
}
