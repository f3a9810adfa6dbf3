/*
 * Tells which tool a SmartDetailsToolType value selects; each check compares with one enum value,
 * so any other value gives false for both.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class SmartDetailsToolTypeExtensions
    {
        public static bool IsSmartDetails(this SmartDetailsToolType toolType)
        {
            return toolType == SmartDetailsToolType.SmartDetails;
        }

        public static bool IsMepHanges(this SmartDetailsToolType toolType)
        {
            return toolType == SmartDetailsToolType.MepHangers;
        }
    }
}
