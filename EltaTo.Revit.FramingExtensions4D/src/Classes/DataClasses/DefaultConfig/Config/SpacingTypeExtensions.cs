/*
 * Groups SpacingType values into the side that spacing is measured from and into the sides on
 * which a first-stud spacing applies. Both counts for the first-stud checks but for neither
 * IsFromStart nor IsFromEnd.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class SpacingTypeExtensions
    {
        /// <summary>
        /// True for Start and for the three centered types, which are measured from the start.
        /// </summary>
        public static bool IsFromStart(this SpacingType enu)
        {
            return enu == SpacingType.Start || enu == SpacingType.ElementInCenter || enu == SpacingType.SpacingInCenter || enu == SpacingType.FirstCentered;
        }

        public static bool IsFromEnd(this SpacingType enu)
        {
            return enu == SpacingType.End || enu == SpacingType.LastCentered;
        }

        /// <summary>
        /// True only for Start and Both; the centered types are excluded here.
        /// </summary>
        public static bool IsSpacingFromStartValidForFirstStudSpacing(this SpacingType enu)
        {
            return enu == SpacingType.Start || enu == SpacingType.Both;
        }

        public static bool IsSpacingFromEndValidForFirstStudSpacing(this SpacingType enu)
        {
            return enu == SpacingType.End || enu == SpacingType.Both;
        }
    }
}
