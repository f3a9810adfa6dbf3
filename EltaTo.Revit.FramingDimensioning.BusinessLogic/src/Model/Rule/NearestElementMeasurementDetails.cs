namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Measurement settings towards the nearest element.
    /// </summary>
    public class NearestElementMeasurementDetails : MeasurementDetailsBase
    {
    }
}
