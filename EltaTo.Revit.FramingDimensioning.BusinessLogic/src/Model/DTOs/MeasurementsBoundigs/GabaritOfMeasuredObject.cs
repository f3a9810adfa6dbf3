namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    /// <summary>
    /// The outer extents of the object a measurement was taken from.
    /// </summary>
    public class GabaritOfMeasuredObject
    {
    }
}
