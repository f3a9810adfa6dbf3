/*
 * Tests an offset calculation type against the vertical or the horizontal value; any other value
 * answers false to both.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public static class OffsetCalculationTypeUtils
    {
        public static bool IsVertical(this OffsetCalculationType calculationType)
        {
            return calculationType == OffsetCalculationType.Vertically;
        }

        public static bool IsHorizontal(this OffsetCalculationType calculationType)
        {
            return calculationType == OffsetCalculationType.Horizontally;
        }
    }
}
