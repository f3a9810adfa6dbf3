namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    /// <summary>
    /// On which side of the selected element an additional element is inserted (see
    /// InsertDirectionExtensions).
    /// </summary>
    public enum InsertDirection
    {
        Right,
        Left,
        LeftToRight
    }
}
