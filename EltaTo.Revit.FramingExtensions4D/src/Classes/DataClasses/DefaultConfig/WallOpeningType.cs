namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The kind of opening a frame opening is made for.
    /// </summary>
    public enum WallOpeningType
    {
        Undefined,
        Window,
        Door,
        SystemOpening
    }
}
