/*
 * Brings the uncut bottom-plate segments of a needed profile model in line with a current model,
 * then removes beams from current uncut segments. For each needed uncut segment, UpdateUnCutNodes
 * gathers the current segments lying on its line. It takes node UIDs, length, pitch and start and
 * end data (joins, flanges, slopes, V-joins) from them or from the needed model.
 * UpdateUnCutSegments then matches current and needed uncut segments by curve. Most steps sit in
 * their own try block, so a failure there skips only that step.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class UncutPlateUpdater
    {
        private readonly Document _doc;
        /// <summary>
        /// Supplies the LeftToRight direction used as the normal of the start and end planes.
        /// </summary>
        private readonly FrameVectorBase _fv;
        /// <summary>
        /// When false, UpdateUnCutSegments removes the beams of every existing uncut segment before
        /// matching curves.
        /// </summary>
        private readonly bool _isUncutByOpeningPlate;

        public UncutPlateUpdater(Document doc, FrameVectorBase fv, bool isUncutByOpeningPlate)
        {
            _doc = doc;
            _fv = fv;
            _isUncutByOpeningPlate = isUncutByOpeningPlate;
        }

        /// <summary>
        /// needed is changed in place, while current supplies nodes and segment data. With
        /// updateNeededUncutProfileNodesByCurrent false, node UIDs come from the ends of needed's
        /// own node list instead.
        /// </summary>
        public void UpdateUnCutNodes(BottomProfileModel needed, BottomProfileModel current, bool updateNeededUncutProfileNodesByCurrent = true)
        {
            try
            {
                var uncutsToUpdate = needed.GetBottomPlateUnCutSegments();
                foreach (var uncutToUpdate in uncutsToUpdate)
                {
                    var uncutLine = uncutToUpdate.ProfileCurve.GetLine();
                    List<ProfileSegment> currentToUpdate = new List<ProfileSegment>();
                    try
                    {
                        // Only segments whose line meets the uncut line (Overlap, which a touch at
                        // one point also gives), lies inside or equals it are kept. Disjoint
                        // segments take no part in copying the nodes, pitch or ends.
                        currentToUpdate.AddRange(current.LeftSegmentGroup.Segments.FindAll(x => new[] { SetComparisonResult.Overlap, SetComparisonResult.Subset, SetComparisonResult.Equal }.Contains(x.ProfileCurve.GetLine().Intersect(uncutLine))).ToList());
                    }
                    catch
                    {
                    }
                    try
                    {
                        var right = current.RightSegmentGroup.Segments.FindAll(x => new[] { SetComparisonResult.Overlap, SetComparisonResult.Subset, SetComparisonResult.Equal }.Contains(x.ProfileCurve.GetLine().Intersect(uncutLine))).ToList();
                        // Right-group matches are reversed and put after the left ones, so for
                        // left A, B and right C, D the list is A, B, D, C, and A supplies the
                        // pitch below.
                        right.Reverse();
                        currentToUpdate.AddRange(right);
                    }
                    catch
                    {
                    }
                    if (updateNeededUncutProfileNodesByCurrent == true)
                    {
                        try
                        {
                            // A left node UID is replaced only when it is blank or no longer among
                            // the current model's nodes; a UID still found there is kept.
                            if (string.IsNullOrWhiteSpace(uncutToUpdate.LeftNodeUID) || (!current.ProfileNodes.Any(x => x.UID == uncutToUpdate.LeftNodeUID)))
                            {
                                ProfileModelCalculatorBase.SetUncutLeftProfileNode(uncutToUpdate, currentToUpdate, current.ProfileNodes);
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (string.IsNullOrWhiteSpace(uncutToUpdate.RightNodeUID) || (!current.ProfileNodes.Any(x => x.UID == uncutToUpdate.RightNodeUID)))
                            {
                                ProfileModelCalculatorBase.SetUncutRightProfileNode(uncutToUpdate, currentToUpdate, current.ProfileNodes);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // The first and last nodes of needed's list become the left and right
                            // UIDs; an empty list makes First or Last throw and leaves that UID
                            // unchanged.
                            uncutToUpdate.LeftNodeUID = needed.ProfileNodes.First().UID;
                        }
                        catch
                        {
                        }
                        try
                        {
                            uncutToUpdate.RightNodeUID = needed.ProfileNodes.Last().UID;
                        }
                        catch
                        {
                        }
                    }
                    // Length is always reset from the uncut line, but pitch is copied only when
                    // some current segment matched; otherwise the old pitch stays.
                    uncutToUpdate.Length = uncutLine.ApproximateLength;
                    if (currentToUpdate.Any())
                    {
                        uncutToUpdate.Pitch = currentToUpdate[0].Pitch;
                        uncutToUpdate.PitchOnZPlane = currentToUpdate[0].PitchOnZPlane;
                    }

                    //end left
                    try
                    {
                        // The start plane passes through the uncut line's start point with
                        // LeftToRight as its normal. The segment closest to it supplies the start
                        // data: it comes from the matched current segments when there are any,
                        // otherwise from both groups of the needed model.
                        var planed = PlaneUtils.NewPlane(_fv.LeftToRight, uncutLine.GetEndPoint(0));

                        ProfileSegment se = ProfileSegmentUtils.GetSegmentClosestToPlane(planed, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (currentToUpdate.Any()) se = ProfileSegmentUtils.GetSegmentClosestToPlane(planed, currentToUpdate, new List<ProfileSegment>());
                        if (se != null)
                        {
                            uncutToUpdate.IsEndLeft = se.IsEndLeft;
                            uncutToUpdate.IsTConnectionStart = se.IsTConnectionStart;
                            uncutToUpdate.LengthenAnalyticalLines0 = se.LengthenAnalyticalLines0;
                            uncutToUpdate.VJoinData.SetStart(se.VJoinData.Start);
                            uncutToUpdate.SlopeP0 = se.SlopeP0;
                            uncutToUpdate.SlopeP0onZPlane = se.SlopeP0onZPlane;
                            uncutToUpdate.StartFlange = se.StartFlange;
                            uncutToUpdate.StartFlangeType = se.StartFlangeType;
                            uncutToUpdate.StartIsCuttedFlange = se.StartIsCuttedFlange;
                            uncutToUpdate.StartEndAngle = se.StartEndAngle;
                            uncutToUpdate.StartIsCuttedByOpening = se.StartIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnStart = se.JoinsToOnStart;
                            if (se.AdditionalSettings != null)
                            {
                                try
                                {
                                    // The dictionary is copied into a new one, so adding or
                                    // removing keys on one segment does not change the other; the
                                    // stored objects are not cloned.
                                    uncutToUpdate.AdditionalSettings = new Dictionary<string, object>(se.AdditionalSettings);
                                }
                                catch
                                {
                                }
                            }
                            uncutToUpdate.Settings = se.Settings;
                        }
                    }
                    catch
                    {
                    }

                    //end right
                    try
                    {
                        // The end plane mirrors the start plane at the line's end point with the
                        // direction negated; only end-side fields are copied, so
                        // AdditionalSettings and Settings come from the start side alone.
                        var planed = PlaneUtils.NewPlane(_fv.LeftToRight.Negate(), uncutLine.GetEndPoint(1));

                        ProfileSegment se = ProfileSegmentUtils.GetSegmentClosestToPlane(planed, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (currentToUpdate.Any()) se = ProfileSegmentUtils.GetSegmentClosestToPlane(planed, currentToUpdate, new List<ProfileSegment>());
                        if (se != null)
                        {
                            uncutToUpdate.IsEndRight = se.IsEndRight;
                            uncutToUpdate.IsTConnectionEnd = se.IsTConnectionEnd;
                            uncutToUpdate.LengthenAnalyticalLines1 = se.LengthenAnalyticalLines1;
                            uncutToUpdate.VJoinData.SetEnd(se.VJoinData.End);
                            uncutToUpdate.SlopeP1 = se.SlopeP1;
                            uncutToUpdate.SlopeP1onZPlane = se.SlopeP1onZPlane;
                            uncutToUpdate.EndFlange = se.EndFlange;
                            uncutToUpdate.EndFlangeType = se.EndFlangeType;
                            uncutToUpdate.EndIsCuttedByFlange = se.EndIsCuttedByFlange;
                            uncutToUpdate.EndIsCuttedByOpening = se.EndIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnEnd = se.JoinsToOnEnd;
                        }
                    }
                    catch
                    {
                    }
                }
                // Current's uncut segments are reconciled only after every needed uncut segment
                // has been updated.
                var uncutToUpdatePlates = current.GetBottomPlateUnCutSegments();
                UpdateUnCutSegments(uncutToUpdatePlates, uncutsToUpdate);
            }
            catch
            {
            }
        }

        /// <summary>
        /// existingUncutSegments are the current model's uncut segments and uncutSegments the
        /// needed ones; beams are removed with the updater's document.
        /// </summary>
        private void UpdateUnCutSegments(List<ProfileSegment> existingUncutSegments, List<ProfileSegment> uncutSegments)
        {
            try
            {
                if (existingUncutSegments != null || existingUncutSegments.Count > 0)
                {
                    // An empty needed list keeps no uncut segment, so every existing one loses its
                    // beams.
                    if (uncutSegments == null || uncutSegments.Count == 0)
                    {
                        try
                        {
                            existingUncutSegments.ForEach(x => x.RemoveAllBeams(_doc));
                        }
                        catch
                        {

                        }
                    }
                    if (_isUncutByOpeningPlate != true)
                    {
                        try
                        {
                            existingUncutSegments.ForEach(x => x.RemoveAllBeams(_doc));
                        }
                        catch
                        {

                        }
                    }
                    List<BottomProfileSegment> toRemoveNotInDesc = new List<BottomProfileSegment>();
                    foreach (BottomProfileSegment existingUncutSegment in existingUncutSegments)
                    {
                        try
                        {
                            // A needed segment whose curve equals an existing one takes over the
                            // existing ProfileCurve object. An existing segment with no equal
                            // curve is queued, and its beams are removed below.
                            var described = uncutSegments.Find(x => x.ProfileCurve != null && x.ProfileCurve.IsEqualCurves(existingUncutSegment.ProfileCurve.GetCurve()));

                            if (described != null)
                            {
                                described.ProfileCurve = existingUncutSegment.ProfileCurve;
                            }
                            else toRemoveNotInDesc.Add(existingUncutSegment);
                        }
                        catch
                        {
                        }
                    }
                    if (toRemoveNotInDesc.Count > 0)
                    {
                        try
                        {
                            toRemoveNotInDesc.ForEach(x => x.RemoveAllBeams(_doc));
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
