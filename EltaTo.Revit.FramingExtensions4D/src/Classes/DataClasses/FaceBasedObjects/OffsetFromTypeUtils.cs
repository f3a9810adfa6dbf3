/*
 * Picks display captions for OffsetFromType values and decides which values a hole or detail
 * setting may use. Both depend on the shared GLOBAL_STATE tool mode (steel or wood) and on the
 * stud type the detail sits on. FixOpenClosed applies IsValid to horizontal details and replaces
 * any rejected value.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public static class OffsetFromTypeUtils
    {
        public static string GetCaption(OffsetFromType enu, StudType studType = StudType.INVALID)
        {
            // Left and right captions are swapped only for wood-tool details on studs, so
            // FromRight reads as left there. On the steel tool, or for any other stud type, they
            // are not swapped.
            bool isOnStud = GLOBAL_STATE.IsWoodTool() && studType == StudType.DetailsOnStud;
            switch (enu)
            {
                case OffsetFromType.FromRight:
                    if (isOnStud) return Localization.GetString("globalCaptionHoleOffsetLeft");
                    return Localization.GetString("globalCaptionHoleOffsetRight");

                case OffsetFromType.FromCenter:
                    return Localization.GetString("globalCaptionHoleOffsetCenter");

                case OffsetFromType.FromLeft:
                    if (isOnStud) return Localization.GetString("globalCaptionHoleOffsetRight");
                    return Localization.GetString("globalCaptionHoleOffsetLeft");

                case OffsetFromType.FromLeftAndRight:
                    return Localization.GetString("globalCaptionHoleOffsetLeftAndRight");

                case OffsetFromType.FromClosedFace:
                    return Localization.GetString("globalCaptionClosedFace");

                case OffsetFromType.FromOpenFace:
                    return Localization.GetString("globalCaptionOpenFace");

                case OffsetFromType.FromExternalFlange:
                    // Steel tool shows flange captions. Any other tool shows face captions for the
                    // same two values.
                    if (GLOBAL_STATE.IsSteelTool()) return Localization.GetString("globalCaptionExernalFlange");
                    return Localization.GetString("globalCaptionExernalFace");

                case OffsetFromType.FromInternalFlange:
                    if (GLOBAL_STATE.IsSteelTool()) return Localization.GetString("globalCaptionInternalFlange");
                    return Localization.GetString("globalCaptionInternalFace");

                case OffsetFromType.FromFrameLeft:
                    return Localization.GetString("globalCaptionLeftSide");

                case OffsetFromType.FromFrameRight:
                    return Localization.GetString("globalCaptionRightSide");

                default:
                    return "";
            }
        }


        /// <summary>
        /// The four flange and frame-side values are rejected in every mode. On the steel tool
        /// everything else passes except FromCenter on DetailsOnStud. For example, FromCenter is
        /// valid with DetailsOnHorizontal. On other tools, only open and closed face are rejected.
        /// </summary>
        public static bool IsValid(OffsetFromType enu, StudType st)
        {
            if (enu == OffsetFromType.FromExternalFlange
                || enu == OffsetFromType.FromInternalFlange
                || enu == OffsetFromType.FromFrameLeft
                || enu == OffsetFromType.FromFrameRight)
            {
                return false;
            }

            if (GLOBAL_STATE.IsSteelTool())
            {
                return st != StudType.DetailsOnStud || enu != OffsetFromType.FromCenter;
            }
            return !IsOpenClosedFace(enu);
        }
        public static bool IsOpenClosedFace(OffsetFromType enu)
        {
            return enu == OffsetFromType.FromOpenFace || enu == OffsetFromType.FromClosedFace;
        }
        public static void FixOpenClosed(VerticalHolesInfo settings)
        {
            try
            {
                // Validity is checked as if the detail were on a horizontal. For example, on the
                // steel tool FromFrameLeft is rejected and becomes FromOpenFace. Exceptions are
                // swallowed, leaving the setting as it was.
                if (!IsValid(settings.OffsetFrom, StudType.DetailsOnHorizontal))
                {
                    settings.OffsetFrom = OffsetFromType.FromOpenFace;
                }
            }
            catch { }
        }
    }
}
