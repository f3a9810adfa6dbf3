/*
 * Defines compass granularity (8 or 16 points) and rounding precision, whose values equal the
 * number of decimal places and carry localized captions with fallback text.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    public enum CompassType
    {
        c8Point,
        c16Point
    }

    public enum RoundingDigits
    {
        [Localized("globalCaption0DecPlaces", "0 decimal places")]
        Zero = 0,
        [Localized("globalCaption1DecPlaces", "1 decimal places")]
        One = 1,
        [Localized("globalCaption2DecPlaces", "2 decimal places")]
        Two = 2
    }
}
