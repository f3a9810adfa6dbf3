namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// What a dimension measures: a vertical, horizontal or diagonal size of an element, a
    /// diagonal across or over the whole (total), its height, or the position of an element
    /// along the length or width of its host (or between its neighbours).
    /// </summary>
    public enum MeasurementType
    {
        Vertical,
        Horizontal,
        Diagonal,
        TotalDiagonal,
        DiagonalAcross,
        DiagonalTotal,
        Height,
        LengthPosition,
        WidthPosition,
        InteropertyLengthPosition
    }
}
