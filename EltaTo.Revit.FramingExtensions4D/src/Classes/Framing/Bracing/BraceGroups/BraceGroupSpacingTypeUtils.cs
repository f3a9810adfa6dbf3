/*
 * Supplies display captions for the bracing spacing modes, plus small per-mode tests that decide
 * which options apply to a mode.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Text;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public static class BraceGroupSpacingTypeUtils
    {
        /// <summary>
        /// Looks up a localized caption by resource key. FixedNumber uses the key for fixed number
        /// with fixed spacing, while FixedNumberCalculatedSpacing uses the plain fixed-number key.
        /// A value with no case gets a fixed fallback text.
        /// </summary>
        public static string GetCaption(BraceGroupSpacingType enu)
        {
            switch (enu)
            {
                case BraceGroupSpacingType.MaximalSpacing:
                    return Ac.Mui.Localization.GetString("globalCaptionMaximalSpacing");
                case BraceGroupSpacingType.FixedSpacing:
                    return Ac.Mui.Localization.GetString("globalCaptionFixedSpacing");
                case BraceGroupSpacingType.FixedAngle:
                    return Ac.Mui.Localization.GetString("globalCaptionFixedAngle");
                case BraceGroupSpacingType.FixedNumber:
                    return Ac.Mui.Localization.GetString("globalCaptionFixedNumberAndFixedSpacing");
                case BraceGroupSpacingType.FixedNumberCalculatedSpacing:
                    return Ac.Mui.Localization.GetString("globalCaptionFixedNumber");
            }
            return "-- No Transaltion --";
        }

        /// <summary>
        /// Returns true because that nogging type is valid for Add Last Diagonal parametre
        /// </summary>
        public static bool IsValidForAddLastDiagonal(this BraceGroupSpacingType spacingType)
        {
            return true;
        }

        /// <summary>
        /// True for FixedNumberCalculatedSpacing, FixedSpacing and MaximalSpacing; false for
        /// FixedAngle, FixedNumber and any other value.
        /// </summary>
        public static bool IsFillToEnd(this BraceGroupSpacingType spacingType)
        {
            return spacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing || spacingType == BraceGroupSpacingType.FixedSpacing || spacingType == BraceGroupSpacingType.MaximalSpacing;
        }
    }
}
