namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    /// <summary>
    /// Bounding information of the measured objects on both sides of a measurement.
    /// </summary>
    public class MeasurementBoundingInfoPair
    {
    }
}
