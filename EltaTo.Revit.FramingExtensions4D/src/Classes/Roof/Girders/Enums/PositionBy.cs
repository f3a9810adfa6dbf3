namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums
{
    /// <summary>
    /// What a girder's place is measured from: vertically or horizontally from the top ridge,
    /// vertically from the level, or horizontally from a picked element.
    /// </summary>
    public enum PositionBy
    {
        VerticalDistanceFromTopRidge,
        HorizontalDistanceFromTopRidge,
        VerticalDistanceFromLevel,
        HorizontalDistanceFromElement
    }
}
