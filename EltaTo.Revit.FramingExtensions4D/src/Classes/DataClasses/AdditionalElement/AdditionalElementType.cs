namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// The kind of an additional element added to a frame: a horizontal one, a vertical one, a
    /// support stud, or a horizontal additional element placed by its own settings.
    /// </summary>
    public enum AdditionalElementType
    {
        Horizontal,
        Vertical,
        SupportStudVertical,
        HorizontalAdditionalElement
    }
}
