using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The opening whose header and sill run on over its trimmers on a side (the trimmers of that
    /// side are set to have them extended): there the zone its cripples stand in reaches over the
    /// trimmers too, lengthened by the width the trimmers take.
    /// </summary>
    public class LengthenCrippleZoneSpecialCase
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public LengthenCrippleZoneSpecialCase(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public LengthenCrippleZoneSpecialCase(WallFramingManager frameManager)
            : this(frameManager.Frame, frameManager.FrameHost.Document)
        {
        }

        public static bool IsSpecialCase(FrameOpening fOpening, TotalFrame frame)
        {
            return new LengthenCrippleZoneSpecialCase(frame, GLOBAL_SETTINGS.DocumentStatic).IsSpecialCase(fOpening);
        }

        public bool IsSpecialCase(FrameOpening fOpening)
        {
            return IsSpecialCaseStart(fOpening) || IsSpecialCaseEnd(fOpening);
        }

        /// <summary>
        /// The header and sill run on over the trimmers of the opening's left side.
        /// </summary>
        public bool IsSpecialCaseStart(FrameOpening fOpening)
        {
            return IsExtended(GetTrimmers(fOpening, true));
        }

        /// <summary>
        /// The header and sill run on over the trimmers of the opening's right side.
        /// </summary>
        public bool IsSpecialCaseEnd(FrameOpening fOpening)
        {
            return IsExtended(GetTrimmers(fOpening, false));
        }

        /// <summary>
        /// The width the left trimmers take along the frame; 0 where the zone is not lengthened
        /// there.
        /// </summary>
        public double GetStartLengthen(FrameOpening fOpening, bool takeRealSize)
        {
            return IsSpecialCaseStart(fOpening) ? GetWidth(GetTrimmers(fOpening, true)) : 0;
        }

        /// <summary>
        /// The width the right trimmers take along the frame; 0 where the zone is not lengthened
        /// there.
        /// </summary>
        public double GetEndLengthen(FrameOpening fOpening, bool takeRealSize)
        {
            return IsSpecialCaseEnd(fOpening) ? GetWidth(GetTrimmers(fOpening, false)) : 0;
        }

        /// <summary>
        /// The sill's line lengthened over the trimmers at the ends where the opening is a special
        /// case (its start on the left).
        /// </summary>
        public Line LengthenSillCrippleZone(Line sillLine, FrameOpening fOpening)
        {
            if (sillLine == null || !IsSpecialCase(fOpening))
            {
                return sillLine;
            }

            return sillLine.LenthenCurve(GetStartLengthen(fOpening, true), GetEndLengthen(fOpening, true)) as Line ?? sillLine;
        }

        private static CustomTrimmerConnection GetTrimmers(FrameOpening fOpening, bool left)
        {
            return fOpening?.OpeningSettings?.CustomTrimmerType?.GetCustomConnection(left) as CustomTrimmerConnection;
        }

        private static bool IsExtended(CustomTrimmerConnection trimmers)
        {
            return trimmers != null && trimmers.GetExtend(StudType.HeaderStud) && trimmers.Definition?.GetTotalBeamCount() > 0;
        }

        private double GetWidth(CustomTrimmerConnection trimmers)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            return new CustomJoinDimensionAnalyzer(trimmers, _frame.GetCurrentLayerWidth(), _doc)
                .GetCustomDimension(fv.LeftToRight, fv.Normal);
        }
    }
}
