using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Rules the top and bottom plate updaters share on which profile segments take plates.
    /// </summary>
    public static class FullTopBottomProfileUpdaterBase
    {
        /// <summary>
        /// A segment takes plates when it has a curve, unless it stands upright (along
        /// bottom-to-top) where corner ridges are framed: the ridge stands in its place.
        /// </summary>
        public static bool TopProfileIsValid(ProfileSegment segment, XYZ bottomToTop, bool isCornerRidges)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null)
            {
                return false;
            }

            return !(isCornerRidges && IsAlong(curve, bottomToTop));
        }

        /// <summary>
        /// The insert curve stands upright in the frame (along bottom-to-top) and is shorter than
        /// the length a vertical stud must have to be placed.
        /// </summary>
        public static bool IfVerticalAndLengthIsLessThenMinAllowed(TotalFrame frame, Curve insertCurve)
        {
            XYZ bottomToTop = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (insertCurve == null || bottomToTop == null || !IsAlong(insertCurve, bottomToTop))
            {
                return false;
            }

            return insertCurve.Length < frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalStud);
        }

        /// <summary>
        /// Ties a piece of a split plate to its member and tells whether the member is locked in
        /// place. Before the piece is laid (not yet initialised with its own segment) a locked
        /// member is to be left as it is: true.
        /// </summary>
        public static bool InitSplitBeamGetIsLockedPosition(FramingBeam splitFramingBeam, FamilyInstance beam, ProfileSegment splitSegment,
            bool initialiseWithSegment, out bool isLockedPosition)
        {
            isLockedPosition = beam != null && BeamCreator.IsBeamLocked(beam);
            if (splitFramingBeam != null && beam != null && splitFramingBeam.BeamUID != beam.UniqueId)
            {
                splitFramingBeam.Initalize(beam);
            }

            if (initialiseWithSegment && splitSegment?.ProfileCurve?.GetCurve() != null && splitFramingBeam != null)
            {
                splitFramingBeam.LocationCurve = new SerializableCurve(splitSegment.ProfileCurve.GetCurve());
            }

            return isLockedPosition && !initialiseWithSegment;
        }

        /// <summary>
        /// The segment a piece of a split plate is laid by: the data of the whole plate's segment
        /// on the piece's line, with the slope given as its pitch. Where the piece ends at a split
        /// it has no mitre, flange or lengthening of its own.
        /// </summary>
        public static ProfileSegment GetSplitSegmentParameters(Curve unSplitInsertCurve, Curve splitInsertCurve, FramingBeam splitFramingBeam,
            ProfileSegment unSplitSegment, double slope, ProfileSegment unCutSegment)
        {
            var result = new ProfileSegment(splitInsertCurve);
            if (unSplitSegment != null)
            {
                result.UpdateInfo(unSplitSegment, true);
                result.ProfileCurve.SetCurve(splitInsertCurve);
                result.UID = unSplitSegment.UID;
            }

            result.Length = splitInsertCurve?.Length ?? 0;
            result.Pitch = slope;
            result.UnCutSegment = unCutSegment;
            bool startSplit = splitFramingBeam?.HasStartSplitInfo() == true || splitFramingBeam?.HasTJoinSimpleStartSplitInfo() == true;
            bool endSplit = splitFramingBeam?.HasEndSplitInfo() == true || splitFramingBeam?.HasTJoinSimpleEndSplitInfo() == true;
            if (startSplit)
            {
                result.SlopeP0 = 0;
                result.StartFlange = 0;
                result.LengthenAnalyticalLines0 = 0;
                result.IsEndLeft = false;
            }

            if (endSplit)
            {
                result.SlopeP1 = 0;
                result.EndFlange = 0;
                result.LengthenAnalyticalLines1 = 0;
                result.IsEndRight = false;
            }

            return result;
        }

        /// <summary>
        /// The gaps a piece of a split plate keeps at its ends where a layer gap splits it (none
        /// elsewhere).
        /// </summary>
        public static void ApplyGapInLayerSettings(FamilyInstance beam, FramingBeam splitFramingBeam)
        {
            if (beam == null || splitFramingBeam == null)
            {
                return;
            }

            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_GAP_START, GetGap(splitFramingBeam, SettingsConstants.StartGapInLayerSplitInfo));
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_GAP_END, GetGap(splitFramingBeam, SettingsConstants.EndGapInLayerSplitInfo));
        }

        /// <summary>
        /// A piece of a split plate is cut plumb at the ends where it was split: those ends take
        /// the plate's slope as their cut.
        /// </summary>
        public static void SetSplitParameters(FamilyInstance beam, double slope, bool hadStartSplit, bool hadEndSplit)
        {
            if (beam == null)
            {
                return;
            }

            if (hadStartSplit)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, slope);
            }

            if (hadEndSplit)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, -slope);
            }
        }

        /// <summary>
        /// A segment that ends the profile at the wall's left (right) side, where asked for that
        /// side, is lengthened there over the flange of the member it ends on.
        /// </summary>
        public static void AddWallSideOffsetsIfNeeded(ProfileSegment segment, Curve insertCurve, XYZ leftToRight, bool atLeft, bool atRight)
        {
            if (segment == null || insertCurve == null || leftToRight == null)
            {
                return;
            }

            bool startIsLeft = (insertCurve.GetEndPoint(1) - insertCurve.GetEndPoint(0)).DotProduct(leftToRight) >= 0;
            if (atLeft && segment.IsEndLeft)
            {
                LengthenOverFlange(segment, startIsLeft);
            }

            if (atRight && segment.IsEndRight)
            {
                LengthenOverFlange(segment, !startIsLeft);
            }
        }

        private static void LengthenOverFlange(ProfileSegment segment, bool atStart)
        {
            if (atStart)
            {
                segment.LengthenAnalyticalLines0 += segment.StartFlange;
            }
            else
            {
                segment.LengthenAnalyticalLines1 += segment.EndFlange;
            }
        }

        private static double GetGap(FramingBeam framingBeam, string key)
        {
            if (!framingBeam.HasSetting(key))
            {
                return 0;
            }

            try
            {
                return System.Convert.ToDouble(framingBeam.Settings[key], System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        private static bool IsAlong(Curve curve, XYZ direction)
        {
            return curve.GetVectorOfCurve().AreParallel(direction);
        }
    }
}
