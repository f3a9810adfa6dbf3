using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public static class BraceAddPossitonUtils
    {
        /// <summary>
        /// Whether the place is offered for members of the kind: never the unknown one, and the
        /// centre with sides taken in turn not for single braces, which have no sides to take in
        /// turn.
        /// </summary>
        public static bool IsValidForUserInterface(this BraceAddPossiton possition, StudType studType)
        {
            if (possition == BraceAddPossiton.Unknown)
            {
                return false;
            }

            return possition != BraceAddPossiton.ToCenterSided || studType != StudType.BracingStud;
        }

        /// <summary>
        /// The caption of the place; the centre with sides taken in turn is named for a brace
        /// group by the sides its braces go to.
        /// </summary>
        public static string GetCaption(this BraceAddPossiton possition, StudType studType = StudType.INVALID)
        {
            switch (possition)
            {
                case BraceAddPossiton.ToCenter:
                    return FramingLocalizationUtils.GetString("globalCaptionToCenter", "Center");
                case BraceAddPossiton.ToCenterSided:
                    return studType == StudType.BracingGroupStud
                        ? FramingLocalizationUtils.GetString("globalCaptionToExternalAndInternalSide", "External and Internal Side")
                        : FramingLocalizationUtils.GetString("globalCaptionToCenterSided", "Center Sided");
                case BraceAddPossiton.ToExternalSide:
                    return FramingLocalizationUtils.GetString("globalCaptionToExternalSide", "External Side");
                case BraceAddPossiton.ToInternalSide:
                    return FramingLocalizationUtils.GetString("globalCaptionToInternalSide", "Internal Side");
                default:
                    return FramingLocalizationUtils.GetString("globalCaptionUnknown", "Unknown");
            }
        }
    }
}
