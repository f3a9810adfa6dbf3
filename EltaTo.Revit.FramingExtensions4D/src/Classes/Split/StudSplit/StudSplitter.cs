/*
 * Decides where studs of a wall frame are split and builds the short split lines that cross them.
 * AddStudToSplitStuds records a StudSplitInstance in the frame's stud split list. It flags studs
 * whose uid matches a vertical free nogging so their offset is corrected later.
 * GenerateVirtualPerpendicularLinesToSplitStud measures from one lengthened end of the stud beam
 * and steps along it by offset, spacing and gap. At each step it places a line where the step
 * still meets the stud curve, then trims the last split so it keeps a minimal distance from the
 * far end. GetMeasureBasePointInner rebuilds the shared _lengthener, and the gap helpers read it,
 * so a measurement on the right stud must come before any gap is computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// One splitter serves one frame and document; its _lengthener is replaced on every base-point
    /// measurement, so it follows whichever stud was measured last.
    /// </summary>
    public class StudSplitter
    {
        public StudSplitter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        /// <summary>
        /// when this is created on split, first thing it is generating it is this!!
        /// This way when calculating the lengthener it will always work.
        /// Then it calculates lengthen
        /// </summary>
        private SplitStudStartEndLengthener _lengthener;

        /// <summary>
        /// Reads the stud's four framing parameters before any check. It stores them with the
        /// segment uid and beam number in a new StudSplitInstance, then adds the instance to the
        /// frame's split list unless the segment is shorter than the offset.
        /// </summary>
        public void AddStudToSplitStuds(VerticalFrameSegment studSegment, StudSplitSettings splitSettings, FamilyInstance stud = null)
        {
            var dict = new Dictionary<string, string>()
            {
                { "OriginalFramingMember", stud.GetParameterValueAsString("Framing Member") },
                { "OriginalFramingMemberDescription", stud.GetParameterValueAsString("Framing Member Description") },
                { "OriginalFramingMemberType", stud.GetParameterValueAsString("Framing Member Type") },
                { "OriginalFramingMemberMark", stud.GetParameterValueAsString("Framing Member Mark") }
            };

            var inst = new StudSplitInstance()
            {
                SplitSettings = splitSettings,
            };

            inst.SetOriginalMarkValues(dict);

            // Uses the same uid rule as GetStudSegmentUid, so the nogging lookup below and the
            // later recalculation search by the same key.
            var uid = GetStudSegmentUid(studSegment);
            inst.SetOriginalSegmentUid(uid);

            inst.SetOriginalBeamNumberInOriginalSegment(studSegment.TMP_TAG2);

            // A null length makes the lifted comparison false, so segments without a measurable
            // curve are still added. Only a real length below Offset, e.g. 400 against 600, skips
            // the stud.
            var length = studSegment.ProfileCurve?.GetCurve()?.ApproximateLength;
            if (length < splitSettings.Offset && length != null)
            {
                return;
            }

            // recalculating stud, beacuse is is a Horizontal Stud at the time
            try
            {
                // A match among the vertical free noggings marks the instance for offset
                // recalculation when its lines are generated. A failing lookup just leaves the
                // flag unset.
                var hor = _frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == uid);
                if (hor != null)
                {
                    inst.SetNeedsToRecalculateOffsetWhenCreating();
                }
            }
            catch
            {
                // ignored
            }

            _frame.SplitsOfFrame.StudSplits.Splits.Add(inst);
        }

        public static string GetStudSegmentUid(VerticalFrameSegment studSegment)
        {
            // special case only when there is U shape headers! This stud is extended to roof top, so original uid is Empty
            var uid = studSegment.TMP_TAG3;
            if (string.IsNullOrWhiteSpace(uid))
            {
                uid = studSegment.UID;
            }

            return uid;
        }

        /// <summary>
        /// Returns the split lines for one stud. Each line is short, runs along the frame's
        /// LeftToRight, sits on the stud curve and is projected on framePlane. Any exception stops
        /// the work silently.
        /// </summary>
        public List<CurveAndVerticalSegment> GenerateVirtualPerpendicularLinesToSplitStud(VerticalFrameSegment studSegment, StudSplitSettings splitSettings, Plane framePlane, StudSplitInstance studSplitInstance)
        {
            var splits = new List<CurveAndVerticalSegment>();

            try
            {
                // The frame's tool setting is written into the passed settings object, replacing
                // whatever gap it carried.
                splitSettings.Gap = _frame.CommonWallFrameInfo.ToolsSettings.SplitStudGap;
                if (studSegment != null && splitSettings != null)
                {
                    // The flag from AddStudToSplitStuds is consumed here once. The offset is
                    // shifted by the distance between this stud's measuring start and the real
                    // original stud's. The flag is cleared even when no original is found and the
                    // shift stays zero.
                    if (studSplitInstance.NeedsToRecalculateOffsetWhenCreating())
                    {
                        // calculate Offset
                        double offsetToAdd = 0;
                        var segmentBeam = studSegment.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();
                        if (segmentBeam != null)
                        {
                            // Besides the point, this call rebuilds _lengthener for the current
                            // beam.
                            var origStudBasePoint= GetMeasureBasePointInner(segmentBeam, _frame, out var __, splitSettings.ArrayDirection);

                            try
                            {
                                var hor = _frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == studSplitInstance.GetOriginalSegmentUid());
                                if (hor != null)
                                {
                                    var v = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudSegemt(_frame, _doc, hor, out var originalBeamNumber);
                                    if (v != null)
                                    {
                                        var realOriginalStudBeam = v.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();
                                        if (realOriginalStudBeam != null)
                                        {
                                            // update settings from the real original stud
                                            studSplitInstance.SetOriginalSegmentUid(v.UID);
                                            studSplitInstance.SetOriginalBeamNumberInOriginalSegment(originalBeamNumber);

                                            // From here on the original vertical segment replaces
                                            // the passed one, so the lines below are laid on the
                                            // original stud.
                                            studSegment = v;
                                            
                                            var realOriginalBasePoint= GetMeasureBasePointInner(realOriginalStudBeam, _frame, out __, splitSettings.ArrayDirection);
                                            // For arrays from the top the vector is flipped, so
                                            // the distance is taken in the same direction the
                                            // splits are measured in.
                                            offsetToAdd = PointUtils.GetDistanceInVerctorWithSign(realOriginalBasePoint, origStudBasePoint, _frame.CommonWallFrameInfo.FrameV.BottomToTop);
                                            if (ArrayFromTopBottomUtils.IsFromTop(splitSettings.ArrayDirection))
                                            {
                                                offsetToAdd = PointUtils.GetDistanceInVerctorWithSign(realOriginalBasePoint, origStudBasePoint, _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());
                                            }

                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }

                        }

                        // The correction is stored in the instance's own settings, so it stays
                        // with the instance after the flag is removed.
                        studSplitInstance.SplitSettings.Offset += offsetToAdd;
                        studSplitInstance.RemoveNeedsToRecalculateOffsetWhenCreating();
                    }

                    var studBeam = studSegment.ProfileCurve.GetAllBeams(_doc).FirstOrDefault();

                    if (studBeam != null)
                    {
                        // Measuring on studBeam recreates _lengthener for this beam;
                        // GetGapOnOneSide and GetGap below depend on it.
                        var basePoint = GetMeasureBasePointInner(studBeam, _frame, out var measureDirection,
                            splitSettings.ArrayDirection);

                        var offset = splitSettings.Offset;
                        // With a zero offset the first split sits one spacing from the base point.
                        if (offset.IsZero())
                        {
                            offset = splitSettings.Spacing;
                        }

                        // move split to Offset determined by user, as all other splits follow the same location

                        // also move it, by the Gap size, along the frame, for a predefined disance.
                        // this distance must be half of Gap
                        basePoint += measureDirection * (offset + GetGapOnOneSide(splitSettings, splitSettings.ArrayDirection));

                        var curveOfStud = studBeam.GetLocationCurveCurve();
                        // After the first split each step adds the spacing plus the full gap. E.g.
                        // offset 0, spacing 1200, gap 10 and zero lengthens from the bottom: the
                        // first point sits 1200+5 = 1205 past the base, the second 1205+1210 =
                        // 2415 past it.
                        for (var ii = 0; ii < splitSettings.Number; ii++)
                        {
                            if (ii != 0)
                            {
                                basePoint += measureDirection * (splitSettings.Spacing + GetGap(splitSettings));
                            }

                            // as point must allways be on stud curve, because frame can end up at different places, depending on wall cross section
                            // and then since line is on point and 90 degree to stud - split does not lands in right place, if pi created

                            // this also covers sloped stud case at the same time, just move it along stud curve
                            var pointToBeUsed = curveOfStud.GetIntersectPointFirst(LineUtils.NewLineUnbound(basePoint, _frame.CommonWallFrameInfo.FrameV.LeftToRight));
                            // When there is no intersection the loop ends, so later splits, which
                            // lie farther along, are never tried.
                            if (pointToBeUsed == null)
                            {
                                break;
                            }

                            // The as-cast gives a null curve if the projection is not a Line.
                            var newLine = new CurveAndVerticalSegment(LineUtils
                                .GetLineOfMinimalLengthFromMidPoint(_doc, pointToBeUsed,
                                    _frame.CommonWallFrameInfo.FrameV.LeftToRight)
                                .CurveProjectionOnPlane(framePlane) as Line, null);

                            if (splitSettings.SplitBySlope)
                            {
                                // The tag marks the line for vertical splitting on sloped frames.
                                newLine.Tag = GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically;
                            }

                            splits.Add(newLine);
                        }

                        // if last split is too close to the end element - remove it
                        RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(splits, measureDirection, splitSettings, studBeam, framePlane);
                    }
                }
            }
            catch
            {
                // ignored
            }

            // The list is returned even after a swallowed exception and holds whatever was added
            // before it.
            return splits;
        }


        /// <summary>
        /// Half the gap plus the lengthen at one end: End_Gap_Start for arrays from the top,
        /// End_Gap_End otherwise. E.g. gap 10 with End_Gap_End 3 gives 8 from the bottom.
        /// </summary>
        private double GetGapOnOneSide(StudSplitSettings splitSettings, ArrayFromTopBottom splitSettingsArrayDirection)
        {
            double ret = splitSettings.Gap / 2;

            // now add Lengthen accounting for the same 3d  length across the frame, based on frame top or bottom direction
            if (ArrayFromTopBottomUtils.IsFromTop(splitSettingsArrayDirection))
            {
                ret += _lengthener.End_Gap_Start;
            }
            else
            {
                ret += _lengthener.End_Gap_End;
            }

            return ret;
        }

        /// <summary>
        /// The full distance between neighbouring splits is both half-gaps plus both end lengthens,
        /// read from the _lengthener set by the last measurement.
        /// </summary>
        private double GetGap(StudSplitSettings splitSettings)
        {
            return splitSettings.Gap + _lengthener.End_Gap_Start + _lengthener.End_Gap_End;
        }

        /// <summary>
        /// Keeps the last split at least MinimalDistanceOfLastSplit plus a one-sided gap away from
        /// the far end. If no split is left, it adds one there, provided the point still lies past
        /// the near end.
        /// </summary>
        private void RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(List<CurveAndVerticalSegment> splits, XYZ measureDirection, StudSplitSettings splitSettings, FamilyInstance studInstance, Plane framePlane)
        {
            try
            {
                var measureBasePoint = GetMeasureBasePointInner(studInstance, _frame, out var __, splitSettings.ArrayDirection);
                XYZ measureLastPoint;
                // This becomes the direction whose base point is the far end. It feeds
                // GetGapOnOneSide so the half-gap and lengthen match that end.
                var splitSettingsArrayDirection = ArrayFromTopBottom.FromBottom;
                if (ArrayFromTopBottomUtils.IsFromTop(splitSettings.ArrayDirection))
                {
                    // Measuring in the opposite direction gives the far end point; each call also
                    // replaces _lengthener for the same stud.
                    measureLastPoint = GetMeasureBasePointInner(studInstance, _frame, out var _, ArrayFromTopBottom.FromBottom);
                }
                else
                {
                    measureLastPoint = GetMeasureBasePointInner(studInstance, _frame, out var _, ArrayFromTopBottom.FromTop);
                    splitSettingsArrayDirection = ArrayFromTopBottom.FromTop;
                }

                // Picks the last split whose midpoint still lies before the far end along
                // measureDirection.
                var lastSplit = splits.LastOrDefault(x => VectorUtils
                    .GetVector(x.C.GetMiddlePointOfCurve(), measureLastPoint)
                    .IsVectorPointingToSide(measureDirection));

                // E.g. far end at 3000, minimal distance 600 and one-sided gap 5: a split at 2415
                // is 585 away, under 605. It is removed and a split at 2395 takes its place.
                if (lastSplit != null && lastSplit.C.GetMiddlePointOfCurve().GetDistance(measureLastPoint, measureDirection) <
                    splitSettings.MinimalDistanceOfLastSplit + GetGapOnOneSide(splitSettings, splitSettingsArrayDirection))
                {
                    splits.Remove(lastSplit);
                    var lastSplitPoint = measureLastPoint + measureDirection.Negate() *
                        (splitSettings.MinimalDistanceOfLastSplit + GetGapOnOneSide(splitSettings, splitSettingsArrayDirection));

                    var line = LineUtils.GetLineOfMinimalLengthFromMidPoint(_doc, lastSplitPoint,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                    line = line.CurveProjectionOnPlane(framePlane) as Line;
                    // The new point is used only if it is still past the near end. Then every
                    // split at or beyond it is removed before the new line is added. Otherwise the
                    // close split is just dropped. This line is placed directly rather than
                    // through the stud-curve intersection.
                    if (VectorUtils.GetVector(measureBasePoint, lastSplitPoint).IsVectorPointingToSide(measureDirection))
                    {

                        splits.RemoveAll(x =>
                        {
                            var reulst = VectorUtils.GetVector(
                                x.C.GetMiddlePointOfCurve(),
                                lastSplitPoint);
                            return !reulst.IsVectorPointingToSide(measureDirection) || reulst.IsVectorsEqual(XYZ.Zero);
                        });
                        splits.Add(new CurveAndVerticalSegment(line, null));
                    }
                }

                // Reached when the loop met no point on the stud, or when its only split was
                // dropped above. A single split at the minimal distance from the far end is used
                // if it fits.
                if (splits.Any() == false)
                {
                    var lastSplitPoint = measureLastPoint + measureDirection.Negate() *
                                         (splitSettings.MinimalDistanceOfLastSplit + GetGapOnOneSide(splitSettings, splitSettingsArrayDirection));
                    if (VectorUtils.GetVector(measureBasePoint, lastSplitPoint).IsVectorPointingToSide(measureDirection))
                    {
                        var line = LineUtils.GetLineOfMinimalLengthFromMidPoint(_doc, lastSplitPoint,
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                        line = line.CurveProjectionOnPlane(framePlane) as Line;

                        splits.Add(new CurveAndVerticalSegment(line, null));
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds a separate splitter, so the lengthener created by the measurement stays on that
        /// instance and not on any caller's splitter.
        /// </summary>
        public static XYZ GetMeasureBasePoint(
            Element stud, 
            TotalFrame frame, 
            out XYZ measureDirection, 
            ArrayFromTopBottom splitSettingsArrayDirection)
        {

            var splitter = new StudSplitter(frame, stud.Document);

            return splitter.GetMeasureBasePointInner(stud, frame, out measureDirection, splitSettingsArrayDirection);
        }

        /// <summary>
        /// Replaces _lengthener with one built for this stud. From the top, the base is
        /// location-curve end point 1 moved along BottomToTop by the end lengthen, and
        /// measureDirection is BottomToTop negated. Otherwise it is end point 0 moved opposite
        /// BottomToTop by the start lengthen, and measureDirection is BottomToTop.
        /// </summary>
        public XYZ GetMeasureBasePointInner(Element stud, TotalFrame frame, out XYZ measureDirection, ArrayFromTopBottom splitSettingsArrayDirection)
        {
            XYZ basePoint;

            var curve = stud.GetLocationCurveCurve();

            _lengthener = new SplitStudStartEndLengthener(stud, null);
            if (ArrayFromTopBottomUtils.IsFromTop(splitSettingsArrayDirection))
            {
                measureDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
                basePoint = curve.GetEndPoint(1);

                var topLengthen = GetEndLengthen(stud);
                basePoint += frame.CommonWallFrameInfo.FrameV.BottomToTop * topLengthen;
            }
            else
            {
                measureDirection = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                basePoint = curve.GetEndPoint(0);
                var topLengthen = GetStartLenghetn(stud);
                basePoint += frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * topLengthen;
            }

            return basePoint;
        }

        /// <summary>
        /// Both lengthen helpers read the _lengthener built by the preceding
        /// GetMeasureBasePointInner call.
        /// </summary>
        private double GetStartLenghetn(Element stud)
        {
            return _lengthener.GetStartLengthen();
        }

        private double GetEndLengthen(Element stud)
        {
            return _lengthener.GetEndLengthen();
        }

    }
}
