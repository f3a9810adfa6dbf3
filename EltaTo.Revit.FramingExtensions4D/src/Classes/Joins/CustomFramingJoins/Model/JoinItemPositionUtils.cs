/*
 * Extension methods that classify JoinItemPossition values and turn them into localized captions.
 * The same two values, ExternalSide1 and InternalSide1, act as the fixed sides of ridges and
 * joined bottom trimmers. Studs and noggings instead use ExternalSide1 and ExternalSide2. Each
 * translation method checks its own pair and otherwise falls back to the enum's general localized
 * string. The caller therefore picks the method that fits the element kind, as classified by
 * CustomJoinTypeIdentity.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public static class JoinItemPositionUtils
    {
        public static bool IsCenter(this JoinItemPossition position)
        {
            // All three center variants count as center.
            return position == JoinItemPossition.Center || position == JoinItemPossition.CenterSide1 || position == JoinItemPossition.CenterSide2;
        }

        public static bool IsExternalInternalSide(this JoinItemPossition position)
        {
            // True for every value except Standart and the three center values.
            return position != JoinItemPossition.Standart && !position.IsCenter();
        }

        public static bool BeamDrawDirectionIsToRight(this JoinItemPossition position)
        {
            // Only ExternalSide1 and InternalSide2 draw to the right; every other value, including
            // Standart, gives false.
            return position == JoinItemPossition.ExternalSide1 || position == JoinItemPossition.InternalSide2;
        }

        public static string GetRidgeTranslation(this JoinItemPossition position)
        {
            // Names the ridge's two fixed sides, matching IsRidgeHigherSide and IsRidgeLowerSide.
            // Any other value falls back to the general caption.
            if (position == JoinItemPossition.ExternalSide1) return FramingLocalizationUtils.GetString("globalCaptionHigherRidgeSide");
            if (position == JoinItemPossition.InternalSide1) return FramingLocalizationUtils.GetString("globalCaptionLowerRidgeSide");
            return position.GetMultilanguageString();
        }

        public static string GetJoinedBottomTrimmerTranslation(this JoinItemPossition position)
        {
            // The same two values as the ridge, here named window side and door side, matching
            // IsJoinedBottomTrimmerWindowSide and IsJoinedBottomTrimmerDoorSide.
            if (position == JoinItemPossition.ExternalSide1) return FramingLocalizationUtils.GetString("labelWindowSide");
            if (position == JoinItemPossition.InternalSide1) return FramingLocalizationUtils.GetString("labelDoorSide");
            return position.GetMultilanguageString();
        }
        public static string GetJoinedBottomTrimmerWindowWindowTranslation(this JoinItemPossition position)
        {
            // For a window-window joined trimmer, the same two values read as left and right,
            // matching IsJoinedBottomTrimmerLeftSide and IsJoinedBottomTrimmerRightSide.
            if (position == JoinItemPossition.ExternalSide1) return FramingLocalizationUtils.GetString("globalCaptionLeftSide");
            if (position == JoinItemPossition.InternalSide1) return FramingLocalizationUtils.GetString("globalCaptionRightSide");
            return position.GetMultilanguageString();
        }

        public static string GetStudTranslation(this JoinItemPossition position)
        {
            // Studs use ExternalSide1 and ExternalSide2 as left and right, unlike the
            // ExternalSide1/InternalSide1 pair used by ridges and trimmers.
            if (position.IsLeftSideStudOrSimpleRidge()) return FramingLocalizationUtils.GetString("globalCaptionLeftSide");
            if (position.IsRightSideStudOrSimpleRidge()) return FramingLocalizationUtils.GetString("globalCaptionRightSide");
            return position.GetMultilanguageString();
        }

        public static string GetNoggingTranslation(this JoinItemPossition position)
        {
            // Reuses the stud side tests, so for noggings ExternalSide1 reads as bottom and
            // ExternalSide2 as top.
            if (position.IsLeftSideStudOrSimpleRidge()) return FramingLocalizationUtils.GetString("globalCaptionBottom");
            if (position.IsRightSideStudOrSimpleRidge()) return FramingLocalizationUtils.GetString("globalCaptionTop");
            return position.GetMultilanguageString();
        }

        public static bool IsLeftSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1;
        }

        public static bool IsRightSideStudOrSimpleRidge(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide2;
        }

        public static bool IsRidgeHigherSide(this JoinItemPossition position)
        {
            // ExternalSide1 carries several meanings: higher ridge side, stud left side, and
            // joined trimmer left or window side. The element kind decides which one applies.
            return position == JoinItemPossition.ExternalSide1;
        }
        public static bool IsRidgeLowerSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1;
        }

        public static bool IsJoinedBottomTrimmerLeftSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1;
        }

        public static bool IsJoinedBottomTrimmerRightSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1;
        }

        public static bool IsJoinedBottomTrimmerWindowSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1;
        }

        public static bool IsJoinedBottomTrimmerDoorSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.InternalSide1;
        }
    }
}
