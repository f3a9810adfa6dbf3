/*
 * Extension methods on DimensionableItemType: short dimensions are enabled exactly for Openings
 * and ClosedLoopHoles, and every other item type returns false.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public static class DimensionableItemTypeUtils
    {
        public static bool IsShortDiemnsionEnabled(this DimensionableItemType item)
        {
            return item.IsOpeningOrClosedLoopHole();
        }

        public static bool IsOpeningOrClosedLoopHole(this DimensionableItemType item)
        {
            return item == DimensionableItemType.Openings
                   || item == DimensionableItemType.ClosedLoopHoles;
        }
    }
}
