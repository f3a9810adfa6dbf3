/*
 * Sets lengthen parameters on the top and bottom plate beams of two wall frames that meet in an L
 * join. Both public methods walk the beam layers by position and ask a private helper for the
 * parameter name, an end flag and a negative distance equal to one frame's top plate height. They
 * then write values onto both frames' beams. One frame is lengthened by that negative distance and
 * marked extended, while the other frame gets the first frame's plate height as a positive value.
 * ExtendLFree lengthens the connecting frame and ExtendL lengthens the current frame, and odd
 * layers get zero in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class TopBottomLJoinExtender
    {
        /// <summary>
        /// Worked case with a current top plate height of 0.15 and a connecting height of 0.1: at
        /// layer 0 the connecting beams get -0.15 and are marked extended, and the current beams
        /// get 0.1; at layer 1 both get 0.
        /// </summary>
        public void ExtendLFree(Document doc,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingCurrentFrame,
            string lenghtenEndCurrent, string lenghtenEndConnecting,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame, TotalFrame currentFrame,
            TotalFrame connectingFrame)
        {
            // Runs from 0 up to the largest Item1 but indexes both lists by position, so the Item1
            // values are expected to be 0..n in order. A missing position throws, and the catch
            // skips that layer.
            for (var i = 0; i <= beamsForExtendingConnectingFrame.Max(x => x.Item1); i++)
            {
                try
                {
                    var h = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame);

                    // Called on every layer with the name returned by the previous pass, so the
                    // name may be trimmed once and then reused.
                    lenghtenEndConnecting = CalculateLangthen(doc,
                        lenghtenEndConnecting, beamsForExtendingConnectingFrame,
                        beamsForExtendingCurrentFrame,
                        out var lenghtenDistance,
                        out var end, currentFrame);

                    // Odd layers get zero on both frames, so only even layers carry the join
                    // offset.
                    if (i % 2 == 1)
                    {
                        h = 0;
                        lenghtenDistance = 0;
                    }

                    beamsForExtendingConnectingFrame[i].Item2.ForEach(x =>
                        FramingParameterUtils.SetParameterValue(x, lenghtenEndConnecting, lenghtenDistance));
                    beamsForExtendingConnectingFrame[i].Item2.ForEach(x =>
                        BeamCreator.SetExtended(x, end, false));
                    beamsForExtendingCurrentFrame[i].Item2.ForEach(x =>
                        FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, h));
                }
                catch
                {
                    // Any failure, such as an empty layer or a missing parameter, drops only this
                    // layer and the loop goes on.
                    continue;
                }
            }
        }


        /// <summary>
        /// Returns end 1 when the connecting name equals BEAM_LENGTHEN_END, otherwise 0. The name
        /// is trimmed only in that first case, and the distance is the negated current frame top
        /// plate height in both branches.
        /// </summary>
        private string CalculateLangthen(Document doc, string lenghtenEndConnecting,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingCurrentFrame, out double lenghtenDistance,
            out int end, TotalFrame currentFrame)
        {
            lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(currentFrame);

            var locationCurveCurve1 =
                beamsForExtendingCurrentFrame[0].Item2.FirstOrDefault().GetLocationCurveCurve();
            var locationCurveCurve2 =
                beamsForExtendingConnectingFrame[0].Item2.FirstOrDefault().GetLocationCurveCurve();

            end = 0;
            if (lenghtenEndConnecting == GLOBAL_PARAMETERS.BEAM_LENGTHEN_END)
            {
                end = 1;
                lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(currentFrame);
                lenghtenEndConnecting = lenghtenEndConnecting.Trim();
            }
            else
            {
                var lineForProjection = LineUtils.NewLineUnbound(locationCurveCurve1.GetEndPoint(0),
                    locationCurveCurve1.GetVectorOfCurve());

                var edgePoint = locationCurveCurve2.GetEndPoint(0);

                lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(currentFrame);
            }

            return lenghtenEndConnecting;
        }

        /// <summary>
        /// Mirrors ExtendLFree. The current frame's beams get the negated connecting top plate
        /// height and the end flag, and the connecting beams get the current frame's height.
        /// </summary>
        public void ExtendL(Document doc, List<Tuple<int, List<FamilyInstance>>> beamsForExtendingCurrentFrame,
            string lenghtenEndCurrent,
            string lenghtenEndConnecting, List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame,
            TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            for (var i = 0; i <= beamsForExtendingConnectingFrame.Max(x => x.Item1); i++)
            {
                try
                {
                    var h = PlateFrameExtensionUtils.GetTop_Plate_h(currentFrame);

                    // The end flag here comes from the current frame's parameter name, not the
                    // connecting one.
                    lenghtenEndConnecting = CalculateLengthenL(doc, connectingFrame,
                        lenghtenEndConnecting, lenghtenEndCurrent, beamsForExtendingConnectingFrame,
                        beamsForExtendingCurrentFrame,
                        out var lenghtenDistance,
                        out var end);

                    if (i % 2 == 1)
                    {
                        h = 0;
                        lenghtenDistance = 0;
                    }

                    // The positive height goes onto the connecting frame, and the negative
                    // distance goes onto the current frame on the next line.
                    beamsForExtendingConnectingFrame[i].Item2.ForEach(x =>
                        FramingParameterUtils.SetParameterValue(x, lenghtenEndConnecting, h));
                    beamsForExtendingCurrentFrame[i].Item2.ForEach(x =>
                        FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, lenghtenDistance));
                    beamsForExtendingCurrentFrame[i].Item2.ForEach(x =>
                        BeamCreator.SetExtended(x, end, false));
                }
                catch
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// The distance is the negated connecting frame top plate height in both branches. The end
        /// flag is 1 only when lenghtenEndCurrent equals BEAM_LENGTHEN_END, and in that case the
        /// connecting name is trimmed before it is returned.
        /// </summary>
        private static string CalculateLengthenL(Document doc, TotalFrame connectingFrame, string lenghtenEndConnecting,
            string lenghtenEndCurrent,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame,
            List<Tuple<int, List<FamilyInstance>>> beamsForExtendingCurrentFrame, out double lenghtenDistance,
            out int end)
        {
            lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame);
            var locationCurveCurve1 =
                beamsForExtendingConnectingFrame[0].Item2.FirstOrDefault().GetLocationCurveCurve();
            var locationCurveCurve2 = beamsForExtendingCurrentFrame[0].Item2.FirstOrDefault().GetLocationCurveCurve();

            end = 0;
            if (lenghtenEndCurrent == GLOBAL_PARAMETERS.BEAM_LENGTHEN_END)
            {
                end = 1;
                lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame);
                lenghtenEndConnecting = lenghtenEndConnecting.Trim();
            }
            else
            {
                lenghtenDistance = -PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame);
            }

            return lenghtenEndConnecting;
        }
    }
}
