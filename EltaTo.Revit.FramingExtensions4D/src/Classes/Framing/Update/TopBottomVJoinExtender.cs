/*
 * Sets lengthen values and cut angles on the top and bottom plate beams of two wall frames that
 * meet in a V join. ExtendV halves the angle between the walls, converts it once with
 * RecalculateJoinAngleT, and then walks each frame's beam layers in two separate loops. For each
 * beam it asks the join data for a lengthen value from the beam's curve, a direction and a
 * per-layer flag. After each layer, SetVJoinAngle writes the cut angle to that layer's beams, or 0
 * when the frame end is not cut by the connection angle. CalculateVMoveDelta is a standalone
 * helper for a plate shift that depends on the same converted angle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using static EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinTypeUtils;
using static EltaTo.Utilities.DoubleUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class TopBottomVJoinExtender
    {
        public void ExtendV(WallJoinInfo connectionInfo,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingCurrentFrame,
            string lenghtenEndCurrent, string lenghtenEndConnecting,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame, double h, double connectingH,
            TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            // Start and end use the same half angle. For walls at π/2 both become π/4, and
            // RecalculateJoinAngleT turns that into π/2.
            var angleStart = connectionInfo.AngleBetweenWalls / 2; 
            var angleEnd = connectionInfo.AngleBetweenWalls / 2;
            var jointAngleStartT = RecalculateJoinAngleT(angleStart);
            var jointAngleEndT = RecalculateJoinAngleT(angleEnd);

            // Define predicates for index-based logic
            Predicate<int> evenIndex = i => (i % 2 == 0);
            Predicate<int> oddIndex = i => (i % 2 == 1);

            // Default assignments
            var connectingCondition = evenIndex;
            // For any layer the two frames always get opposite flags: by default the connecting
            // frame's beams get true on odd layers and the current frame's beams on even ones, and
            // an FV join swaps this.
            var currentCondition = oddIndex;
            
            // If it's an "FV", swap the logic
            if (connectionInfo.Wall0JoinType.IsFVJoin())
            {
                connectingCondition = oddIndex;
                currentCondition = evenIndex;
            }

            // Each frame's loop is bounded by its own largest Item1, and layers are indexed by
            // position. A failing layer is skipped, along with its angle setting.
            for (var i = 0; i <= beamsForExtendingConnectingFrame.Max(x => x.Item1); i++)
            {
                try
                {
                    // The frame's left-to-right vector is reversed when the start end is
                    // lengthened.
                    var direction = connectingFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    if (lenghtenEndConnecting == GLOBAL_PARAMETERS.BEAM_LENGTHEN_START)
                        direction = direction.Negate();

                    foreach (var beam in beamsForExtendingConnectingFrame[i].Item2)
                    {
                        // The connecting frame's values come from the join data seen from the
                        // second wall, while the current frame uses VJoinData.
                        var lenghtenValue = connectionInfo.VJoinDataFromWall1Perspective.GetLengthenVSolidValue(
                            beam.GetLocationCurveCurve(), direction, currentCondition(i));
                        FramingParameterUtils.SetParameterValue(beam, lenghtenEndConnecting, lenghtenValue);
                    }

                    SetVJoinAngle(connectingFrame, lenghtenEndConnecting, beamsForExtendingConnectingFrame[i],
                        jointAngleStartT, jointAngleEndT);
                }
                catch
                {
                }
            }

            for (var i = 0; i <= beamsForExtendingCurrentFrame.Max(x => x.Item1); i++)
            {
                try
                {
                    var direction = currentFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    if (lenghtenEndCurrent == GLOBAL_PARAMETERS.BEAM_LENGTHEN_START)
                        direction = direction.Negate();

                    foreach (var beam in beamsForExtendingCurrentFrame[i].Item2)
                    {
                        var lenghtenValue = connectionInfo.VJoinData.GetLengthenVSolidValue(
                            beam.GetLocationCurveCurve(), direction, connectingCondition(i));
                        FramingParameterUtils.SetParameterValue(beam, lenghtenEndCurrent, lenghtenValue);
                    }

                    SetVJoinAngle(currentFrame, lenghtenEndCurrent, beamsForExtendingCurrentFrame[i],
                        jointAngleStartT, jointAngleEndT);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The start parameter is tied to the frame's left end segment and the end parameter to its
        /// right end segment. If the segment's PlatesSplitInfo asks to cut by the connection angle,
        /// the converted angle is written, otherwise 0. Both segments are fetched before the check,
        /// so a failure on either leaves the angles unset.
        /// </summary>
        private void SetVJoinAngle(TotalFrame currentFrame,
          string lenghtenEndCurrent, Tuple<int, List<FamilyInstance>> beamsForExtendingCurrentFrame,
          double joinAngleStartT, double joinAngleEndT)
        {
            try
            {
                var currentFrameLeft = currentFrame.GetLeftEndFrameSegment();
                var currentFrameRight = currentFrame.GetRightEndFrameSegment();

                if (lenghtenEndCurrent == GLOBAL_PARAMETERS.BEAM_LENGTHEN_START)
                {
                    if (currentFrameLeft.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle)
                        beamsForExtendingCurrentFrame.Item2.ForEach(x =>
                            FramingParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, joinAngleStartT));
                    else
                        beamsForExtendingCurrentFrame.Item2.ForEach(x =>
                            FramingParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.V_JOIN_ANGLE_START, 0));

                }
                else
                {
                    if (currentFrameRight.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle)
                        beamsForExtendingCurrentFrame.Item2.ForEach(x =>
                            FramingParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, joinAngleEndT));

                    else
                        beamsForExtendingCurrentFrame.Item2.ForEach(x =>
                            FramingParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, 0));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Half the plate height divided by the sine of the converted angle, with 1 as the divisor
        /// when the angle equals 0. With h 0.2 and an angle of π/2 this gives 0.1, and the sign is
        /// flipped to -0.1 whenever IsVLJoin holds for the join type.
        /// </summary>
        public static double CalculateVMoveDelta(double joinAngleStartT, double h, WallJoinType joinType, bool opposite = false)
        {
            var vMoveDeltaValue = ((h / 2) / AutoFormulaManagerBase.Iif(joinAngleStartT.IsDoublesEqual(0), 1, Math.Sin(joinAngleStartT)));

            if (IsVLJoin(joinType) || (opposite && IsVLJoin(joinType))) vMoveDeltaValue = -vMoveDeltaValue;

            return vMoveDeltaValue;
        }

        public static double RecalculateJoinAngleT(double joinAngleStart)
        {
            double joinAngleStartT = 0;
            // Above π/2 the result is 2a - π, so a half angle of 3π/4 (walls at 3π/2) gives π/2.
            // Otherwise it is |2a|, so π/4 also gives π/2.
            if (joinAngleStart > Math.PI / 2)
                joinAngleStartT = Math.PI - (2 * Math.PI - joinAngleStart * 2);
            else joinAngleStartT = Math.Abs(2 * joinAngleStart);
            return joinAngleStartT;
        }
    }
}
