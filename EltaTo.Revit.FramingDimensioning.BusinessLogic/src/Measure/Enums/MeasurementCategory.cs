namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>
    /// Sloped marks measurements of sloped structural framing.
    /// </summary>
    public enum MeasurementCategory
    {
        Standard,
        Sloped
    }
}
