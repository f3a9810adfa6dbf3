namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    /// <summary>
    /// The open end of a level range of a type override: below everything or above everything.
    /// </summary>
    public enum LevelType
    {
        MostLowest,
        MostTop
    }
}
