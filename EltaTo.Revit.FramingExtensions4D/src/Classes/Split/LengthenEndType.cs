namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Which ends of a split plate are lengthened: none, the start, the end or both.
    /// </summary>
    public enum LengthenEndType
    {
        None,
        Start,
        End,
        Both
    }
}
