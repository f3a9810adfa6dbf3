/*
 * Computes end cuts for plate segments that meet a stepped ridge, moving each cut point toward the
 * side of the ridge block that holds elements. FillPlanesHorInPerpendicularToRidge walks adjacent
 * segment pairs and, wherever one segment's pitch is perpendicular, asks GetMiterPlane for the
 * neighbour's facing end. GetMiterPlane takes its width from
 * GetConnectedSteppedRidgeElementsSideWidth and its direction from GetVectorToRidge. The direction
 * step also reads the two side flags that the width lookup fills, so the width lookup has to run
 * first. The offset applied is stored on the resulting lengthen under the
 * SteppedRidgeOffsetFromProfileEndPoint key, and the full width becomes the neighbour's flange.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class MiterToSteppedRidge : PlatesEndPointMiterBase
    {
        /// <summary>
        /// Key under which GetMiterPlane stores the signed offset, half the ridge side width,
        /// between the profile end point and the moved cut point.
        /// </summary>
        public static string SteppedRidgeOffsetFromProfileEndPoint = "SteppedRidgeOffsetFromProfileEndPoint";

        /// <summary>
        /// Ridge whose block definition items are searched for join elements on the higher and
        /// lower sides.
        /// </summary>
        protected readonly RidgeBlock _ridgeBlock;
        protected readonly Document _doc;
        /// <summary>
        /// Selects which plate configuration is read for each segment, and whether the top-plate
        /// flag is passed to IsAngle90.
        /// </summary>
        private readonly StudType _plateType;

        public MiterToSteppedRidge(TotalFrame frame, RidgeBlock ridgeBlock,Document doc, StudType plateType) : base(frame)
        {
            _plateType = plateType;
            _ridgeBlock = ridgeBlock;
            _doc = doc;

        }

        /// <summary>
        /// Each neighbour pair (i, i+1) is checked in both directions, so a middle segment can get
        /// its right end from one pair and its left end from the previous pair. With fewer than two
        /// segments nothing happens. An exception ends the walk silently and keeps the pairs
        /// already processed.
        /// </summary>
        public void FillPlanesHorInPerpendicularToRidge<T>(List<T> segments, bool rotateBySlope) where T : ProfileSegment
        {
            try
            {
                XYZ profileV = _totalFrame.CommonWallFrameInfo.FrameV.BottomToTop;

                for (int i = 0; i < segments.Count - 1; i++)
                {
                    var item1 = segments[i];
                    var item2 = segments[i + 1];
                    
                    double connectedRidgeElementFlange = 0;

                    // A perpendicular first segment cuts the start of the second segment; the
                    // higher-point flag is false for a 90-degree pitch and true otherwise.
                    if (ProfileSegment.CurrentPitchIsPerpendicular(item1.GetRealPitch(rotateBySlope,profileV)))
                    {
                        if (MitterByParameters.IsAngle90(item1.GetRealPitch(rotateBySlope, profileV), _plateType == StudType.TopStud))
                        {
                            item2.LeftLengthen = GetMiterPlane(item2, FrameSide.Left, false, out connectedRidgeElementFlange);
                            item2.StartFlange = connectedRidgeElementFlange;
                            item2.StartFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            item2.LeftLengthen = GetMiterPlane(item2, FrameSide.Left, true, out connectedRidgeElementFlange);
                            item2.StartFlange = connectedRidgeElementFlange;
                            item2.StartFlangeType = StartFlangeType.External;
                        }
                    }

                    // Mirror case: a perpendicular second segment cuts the end of the first, but
                    // here a 90-degree pitch passes true and any other pitch passes false, the
                    // reverse of the left-end branch.
                    if (ProfileSegment.CurrentPitchIsPerpendicular(item2.GetRealPitch(rotateBySlope, profileV)))
                    {
                        if (MitterByParameters.IsAngle90(item2.GetRealPitch(rotateBySlope, profileV), _plateType == StudType.TopStud))
                        {
                            item1.RightLengthen = GetMiterPlane(item1, FrameSide.Right, true, out connectedRidgeElementFlange);
                            item1.EndFlange = connectedRidgeElementFlange;
                            item1.EndFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            item1.RightLengthen = GetMiterPlane(item1, FrameSide.Right, false, out connectedRidgeElementFlange);
                            item1.EndFlange = connectedRidgeElementFlange;
                            item1.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The ridge width becomes the out flange. The end point on miterSide is shifted along the
        /// chosen vector by an amount derived from half that width, frameH and the vector. That
        /// half width is recorded as the setting. For a width of 0.5 the setting is 0.25; it
        /// becomes 0 when the vector has zero length and -0.25 when the vector points to the frameH
        /// side. The lengthen is given frameH where the other miters pass a face-plane normal.
        /// </summary>
        protected EndLengthen GetMiterPlane<T>(T segment, FrameSide miterSide, bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out double connectedRidgeElementFlange)
            where T : ProfileSegment
        {
            connectedRidgeElementFlange = 0;
            double settingValue = 0;

            XYZ frameH = _totalFrame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ profileEndPoint = GetProfileEndPointOrigin(segment, miterSide);

            // If anything throws, the point and the setting keep whatever values they had reached,
            // and a lengthen is still built from them.
            try
            {
                bool lowerRidgeHasElements;
                bool higherRidgeHasElements;
                // Must run before GetVectorToRidge, which depends on the two side flags this call
                // fills.
                double width = GetConnectedSteppedRidgeElementsSideWidth(isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out lowerRidgeHasElements, out higherRidgeHasElements);

                connectedRidgeElementFlange = width;

                XYZ vector = GetVectorToRidge(segment, miterSide, isHorProfileConnectingToVertRidgeOnHigerRidgePoint, lowerRidgeHasElements, higherRidgeHasElements);

                profileEndPoint += vector * (width / 2).ConvertDistanceInSrcVectorToDistanceInDestVector(frameH, vector);

                settingValue = width / 2;

                // A zero-length vector gives no direction, so the recorded offset is cleared to 0.
                if (vector.IsZeroLength())
                {
                    settingValue = 0;
                }

                if (vector.IsVectorPointingToSide(frameH))
                {
                    settingValue = -settingValue;
                }
            }
            catch
            {

            }

            var result = new EndLengthen(frameH, profileEndPoint, EndLengthenType.AutoCalculatedFromProfile)
            {
                Settings = new AdditionalSerializableSettingsBase()
            };

            result.Settings.SetSerializedSetting(SteppedRidgeOffsetFromProfileEndPoint, settingValue);

            return result;
        }

        /// <summary>
        /// Left takes the curve start and any other side takes the curve end.
        /// </summary>
        private XYZ GetProfileEndPointOrigin<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
                return segment.ProfileCurve.GetStartPoint();
            else
                return segment.ProfileCurve.GetEndPoint();
        }

        /// <summary>
        /// Chooses which way the cut point moves. At the higher ridge point only a single-beam
        /// plate moves, toward the lower ridge. Otherwise elements on the higher side win. With
        /// only lower-side elements, a single-beam plate moves toward the lower ridge. With no
        /// elements, or a multi-beam plate facing lower-side elements only, the result is XYZ.Zero,
        /// as it also is after any exception.
        /// </summary>
        private XYZ GetVectorToRidge<T>(T segment, FrameSide miterSide,
            bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, bool lowerRidgeHasElements, bool higherRidgeHasElements)
            where T : ProfileSegment
        {
            try
            {
                // Beam count of this segment's own plate block; only a count of exactly 1 allows a
                // move toward the lower ridge.
                int plateElementCount = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _totalFrame, _plateType).Block.Definition.GetTotalBeamCount();

                if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
                {
                    if (plateElementCount == 1)
                        return GetVectorToLowerRidge(segment, miterSide);
                    else
                        return XYZ.Zero;
                }
                else
                {
                    if (lowerRidgeHasElements)
                    {
                        if (higherRidgeHasElements)
                            return GetVectorToHigherRidge(segment, miterSide);
                        else
                        {
                            if (plateElementCount == 1)
                                return GetVectorToLowerRidge(segment, miterSide);
                            else
                                return XYZ.Zero;
                        }

                    }
                    else
                    {
                        if (higherRidgeHasElements)
                            return GetVectorToHigherRidge(segment, miterSide);
                        else
                            return XYZ.Zero;
                    }
                }
            }
            catch
            {

            }
            return XYZ.Zero;
        }

        /// <summary>
        /// Returns the curve vector as-is for the left end and negated for any other side;
        /// GetVectorToHigherRidge returns the exact opposite.
        /// </summary>
        private static XYZ GetVectorToLowerRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
                return segment.ProfileCurve.GetVector();
            else
                return segment.ProfileCurve.GetVector().Negate();
        }

        private static XYZ GetVectorToHigherRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
                return segment.ProfileCurve.GetVector().Negate();
            else
                return segment.ProfileCurve.GetVector();
        }
        
        /// <summary>
        /// Returns the side width of the first ridge block item with a positive Count on the
        /// relevant side, computed with the current layer width. It returns 0 when no item is found
        /// or anything throws. At the higher ridge point only the higher side is searched, and
        /// lowerRidgeHasElements stays false. Otherwise the higher side is searched first and
        /// supplies the width when present; the lower side supplies it only as a fallback, though
        /// its flag is set in both cases.
        /// </summary>
        private double GetConnectedSteppedRidgeElementsSideWidth(bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out bool lowerRidgeHasElements, out bool higherRidgeHasElements)
        {
            double value = 0;

            lowerRidgeHasElements = false;
            higherRidgeHasElements = false;

            try
            {
                CustomJoinItemWithType item;

                if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
                {
                    item = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeHigherSide());
                    higherRidgeHasElements = item != null;
                }
                else
                {
                    item = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeHigherSide());
                    higherRidgeHasElements = item != null;

                    if (item == null)
                    {
                        item = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeLowerSide());
                        lowerRidgeHasElements = item != null;
                    }
                    else
                    {
                        lowerRidgeHasElements = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeLowerSide()) != null;
                    }
                }

                // The width comes from whichever item was kept, which is the higher-side item
                // whenever one exists.
                if (item != null)
                    value = item.GetItemSideWidth(_doc, _totalFrame.GetCurrentLayerWidth());
            }
            catch
            {

            }
            return value;
        }
    }
}
