namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How two plates lying on each other are cut where they meet another pair: butted, or
    /// mitred.
    /// </summary>
    public enum PlatePlateCutType
    {
        Butt,
        Miter
    }
}
