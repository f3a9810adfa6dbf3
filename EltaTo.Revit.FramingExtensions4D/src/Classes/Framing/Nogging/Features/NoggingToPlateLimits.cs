/*
 * Nogging-to-plate distance settings; axis measurement is on by default.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    public class NoggingToPlateLimits
    {
        public double MinimalDistance { get; set; }

        public bool MeasureDistanceBetweenAxis { get; set; } = true;
    }
}
