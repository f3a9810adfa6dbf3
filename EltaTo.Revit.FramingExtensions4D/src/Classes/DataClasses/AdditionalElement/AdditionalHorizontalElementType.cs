namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// How a horizontal additional element came into the frame: made by the frame, or added as
    /// an external element (see AdditionalHorizontalElementTypeExtensions).
    /// </summary>
    public enum AdditionalHorizontalElementType
    {
        Standard,
        AddedAsExternalElement
    }
}
