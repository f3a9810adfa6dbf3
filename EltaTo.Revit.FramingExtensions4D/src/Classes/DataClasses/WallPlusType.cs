namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The materials the running framing tool works with.
    /// </summary>
    public enum WallPlusType
    {
        WoodAndSteel,
        Wood,
        Steel,
        Concrete
    }
}
