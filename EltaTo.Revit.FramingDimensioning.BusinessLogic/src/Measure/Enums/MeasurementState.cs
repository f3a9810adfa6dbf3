/*
 * Enumeration of measurement states, with Standard as its only member.
 */
namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    public enum MeasurementState
    {
        Standard
    }
}
