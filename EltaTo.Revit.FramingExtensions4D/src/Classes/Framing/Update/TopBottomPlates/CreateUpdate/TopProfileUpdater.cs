/*
 * Rebuilds a frame's top plates, or its top covers when constructed with isTopCover, from a needed
 * profile model. Update may rebuild the ridge nodes first. It applies offsets and end miters to
 * the needed model and registers temporary beams for splitting. It then copies the needed model
 * into the current one and calculates splits on it. After that it syncs segments, fills miter
 * planes and updates the beams of every left and then right segment. Static flags on
 * FramingUpdater mark when ridge beams may update and which side is in progress. Most steps catch
 * and ignore exceptions, so a failure ends that step quietly.
 */
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopProfileUpdater
    {
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Every split in this list, except those flagged as a T-join with a gap, takes part in
        /// plate splitting.
        /// </summary>
        private readonly List<SegmentSplitInfo> _neededTJoinSplits;
        public  List<SegmentSplitInfo> _neededTopBottomPlateSplits;
        private ProfileSideData _profileSideData;
        private readonly List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        /// <summary>
        /// These defaults describe a top plate; the constructor switches both to the top-cover
        /// values.
        /// </summary>
        private readonly bool _isTopPlate = true;
        private readonly StudType _studType = StudType.TopStud;
        /// <summary>
        /// Passed on unchanged to the miter fill in ApplyOffsets.
        /// </summary>
        private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
        /// <summary>
        /// Reloaded from the host at the start of each Update.
        /// </summary>
        private FrameVectors _frameVectors;

        public TopProfileUpdater(TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback, bool isTopCover)
        {
            _frame = frame;
            _frameManager = frameManager;
            _frameHost = _frameManager.FrameHost;
            _openingBoxes = openingBoxes;
            _neededTJoinSplits = neededTJoinSplits;
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;
            _frameVectors = frameManager.FrameHost.Fv;
            // Loaded again in every Update, so GetTopCoverSideWidth reflects the latest call.
            _profileSideData = frame.GetProfileSideData(isTopCover);

            if (isTopCover)
            {
                _isTopPlate = false;
                _studType = StudType.TopCover;
            }
        }

        /// <summary>
        /// The order matters: offsets go onto the needed model before temporary split beams are
        /// added and before it is copied into current, splits are computed on the copied current
        /// model, and syncing and mitering come after the splits. If both segment groups of current
        /// are null, nothing is done.
        /// </summary>
        public void Update(TopProfileModel current, TopProfileModel neededBottomProfileModel, bool addStartEndOffset = false, bool canChangeProfileNodes = false, bool calledFromCreateFrame = false, bool isTopPlate = true, bool isFinalRoundOfUpdate = true)
        {
            try
            {
                _frameVectors = _frameHost.Fv;
                // Top covers always treat profile nodes as changeable, which carries into the copy
                // from the needed model and the sync.
                if (IsTopCover()) canChangeProfileNodes = true;

                _profileSideData = _frame.GetProfileSideData(IsTopCover()).RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(null, _frame);

                if (current.LeftSegmentGroup != null || current.RightSegmentGroup != null)
                {
                    // Whether current must be rebuilt from the needed model; a true result also
                    // forces the ridge node update below.
                    var recreateNeeded = TopProfileModelUtils.Recreate(current, neededBottomProfileModel);
                    // Ridge nodes are rebuilt only for top plates. The static UPDATE_RIDGE_BEAMS
                    // flag is switched off during the node update and back on afterwards, even
                    // if UpdateProfileNodes throws.
                    if ((canChangeProfileNodes || recreateNeeded) && !IsTopCover())
                    {
                        FramingUpdater.UPDATE_RIDGE_BEAMS = false;
                        try
                        {
                            var topRidgeUpdater = new TopRidgeUpdater(_frameManager, _openingBoxes);
                            topRidgeUpdater.UpdateProfileNodes(_frame.TopProfileNodes, neededBottomProfileModel.ProfileNodes);
                        }
                        finally
                        {
                            FramingUpdater.UPDATE_RIDGE_BEAMS = true;
                        }
                    }

                    var rotateBySlope = _frame.IsTopRotateBySlope();


                    ApplyOffsets(neededBottomProfileModel, addStartEndOffset, rotateBySlope);

                    // One calculator serves every segment handed to the splitter through the
                    // callback below.
                    var bottomCurveCalculator = new TopProfileInsertLineCalculator(_frameManager);

                    // Plate lines used for splitting are computed with the FirstBeamBottom insert
                    // type.
                    var plateSplitter = new PlateSplitUpdater(_frame, _studType, (segment) => bottomCurveCalculator.GetTopInsertCurve(segment, PlateInsertLineType.FirstBeamBottom));
                    plateSplitter.AddTempFramingBeamsForSplit(neededBottomProfileModel, calledFromCreateFrame);

                    //update before calculating Splits
                    TopProfileModelUtils.UpdateTopProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, recreateNeeded);
                
                    // The T-join splits are filtered first; the two zeros are passed as constants.
                    SplitPlateUtilities.CalculateSplits(_frameHost.Document, current.LeftSegmentGroup, current.RightSegmentGroup, GetTJoinSplitsForTopBottomPlateSplitting(), _neededTopBottomPlateSplits, 0, 0, _frame, _studType);

                    //update after calculating Splits for correct Plates Miters
                    var syncWithNeeded = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);
                    // The ?. chains pass null for a missing segment group instead of throwing
                    // here.
                    syncWithNeeded.Sync(current?.LeftSegmentGroup?.Segments, neededBottomProfileModel?.LeftSegmentGroup?.Segments);
                    syncWithNeeded.Sync(current?.RightSegmentGroup?.Segments, neededBottomProfileModel?.RightSegmentGroup?.Segments);

                    // Miter planes are filled from both groups at once, using the stud type that
                    // matches plate or cover.
                    var miterWithFillins = new TopPlateEndPointsMiter(_frame, _frameHost.Document);
                    miterWithFillins.FillPlanes(current?.LeftSegmentGroup, current?.RightSegmentGroup, GetPlateStudType());

                    // UpdatingLeft is true only while left segments are processed.
                    FramingUpdater.UpdatingLeft = true;
                    if (current.LeftSegmentGroup != null) UpdateSegments(current.LeftSegmentGroup.Segments);
                    FramingUpdater.UpdatingLeft = false;
                    if (current.RightSegmentGroup != null) UpdateSegments(current.RightSegmentGroup.Segments);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns TopCover only when the constructor was told to build a top cover.
        /// </summary>
        private StudType GetPlateStudType()
        {
            if (_isTopPlate)
            {
                return StudType.TopStud;
            }

            return StudType.TopCover;
        }

        /// <summary>
        /// The inner offset and shortening to the side are applied every time; miters, slope
        /// triangles and frame-end offsets are applied only when addStartEndOffset is set.
        /// </summary>
        public void ApplyOffsets(TopProfileModel neededModel, bool addStartEndOffset, bool rotateBySlope)
        {
            try
            {
                TopProfileModelUtils.UpdateTopBottomInnerOffset(neededModel, _frameManager, _frameVectors.LeftToRight);

                if (addStartEndOffset)
                {
                    var frameTopDirection = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    // Miters for the top are filled with isBottomPlate false, using the tool
                    // settings for top and bottom plates.
                    MitterByParameters.FillMiterByParameterValues(frameTopDirection, _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges(),
                                              0,
                                              _setMostLeftandRightFlangeCallback,
                                                 _frame,
                                              rotateBySlope,
                                              neededModel.LeftSegmentGroup?.Segments,
                                              neededModel.RightSegmentGroup?.Segments,
                                              isBottomPlate: false,
                                              isMiterOn: _frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value,
                                              applyMitterOffToWallTool: _frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);

                    try
                    {
                        // The first and last side segments each get a slope triangle; if the first
                        // call throws, the second is skipped.
                        WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.First(), _frame, neededModel, _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameManager.FrameHost.Document);
                        WallFramingManager.SetSlopeTopTriangle(_frame.SideSegments.Last(), _frame, neededModel, _frameManager.NeededBottomProfileModel, _frameHost.Fv, _frameManager.FrameHost.Document);
                    }
                    catch
                    {
                    }

                    if (addStartEndOffset)
                    {
                        ApplyFrameEndsOffset(_frame, neededModel.LeftSegmentGroup, neededModel.RightSegmentGroup);
                    }
                }

                // Runs whether or not start and end offsets were applied.
                ShorthenToSide(neededModel);
            }
            catch
            {
            }
        }


        public void ShorthenToSide(TopProfileModel needed)
        {
            // Shortening happens only when the global setting moves top and bottom plates to the
            // middle of the side.
            if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
            {
                WallFramingManager.ShortenTopToSide(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, needed,  _frameManager.NeededBottomProfileModel, _frame, _frameManager);
            }
        }

        /// <summary>
        /// Finds the segment closest to the frame's start plane and, unless isWallStart is set, the
        /// one closest to its end plane. It offsets each one, together with its uncut segment if it
        /// has one. A segment cut by a corner opening is left alone.
        /// </summary>
        public void ApplyFrameEndsOffset(TotalFrame frame, LeftProfileSegmentGroup<TopProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> rightSegmentGroup)
        {
            try
            {
                // Since && binds tighter than ||, this is true only for one segment in one group
                // and none in the other. Left 1 with right 0 gives true, and left 1 with right 1
                // gives false. A null group makes its Count comparison false.
                var isWallStart = leftSegmentGroup?.Segments?.Count == 1 && (rightSegmentGroup?.Segments?.Count == 0) || (leftSegmentGroup?.Segments?.Count == 0 && (rightSegmentGroup?.Segments?.Count == 1));

                _frameManager.GetFrameStartEndPointSimple(frame, frame.CommonWallFrameInfo.FrameV.LeftToRight, out var startpoint, out var endpoint);

                try
                {
                    // The plane normal is LeftToRight, placed at the frame's start point.
                    var plane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, startpoint);
                    // A null segment group throws here, and the catch below skips the start end.
                    var closestToStart = ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(plane, leftSegmentGroup.Segments, rightSegmentGroup.Segments);
                    if (closestToStart != null)
                    {
                        if (!SideCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(closestToStart))
                        {

                            CommonPlateUtils.ApplyFrameEndsOffset(closestToStart, closestToStart.ProfileCurve.GetCurve(), FrameSide.Left, plane, isWallStart, _frameVectors.LeftToRight, _frame);
                            if (closestToStart.UnCutSegment != null)
                            {
                                try
                                {
                                    CommonPlateUtils.ApplyFrameEndsOffset(closestToStart.UnCutSegment, closestToStart.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Left, plane, isWallStart, _frameVectors.LeftToRight, _frame);
                                }
                                catch
                                {
                                }

                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // When isWallStart is true the end is not offset, so a single segment is
                    // offset only on its left end.
                    if (!isWallStart)
                    {
                        // The normal is reversed so the end plane faces back toward the wall from
                        // the end point.
                        var planeEnd = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), endpoint);
                        var closestToEnd = ProfileSegmentUtils.GetSegmentClosestToPlane<TopProfileSegment>(planeEnd, leftSegmentGroup.Segments, rightSegmentGroup.Segments);
                        if (closestToEnd != null
                            && !SideCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(closestToEnd)
                            )
                        {
                            CommonPlateUtils.ApplyFrameEndsOffset(closestToEnd, closestToEnd.ProfileCurve.GetCurve(), FrameSide.Right, planeEnd, isWallStart, _frameVectors.LeftToRight, _frame);
                            if (closestToEnd.UnCutSegment != null)
                            {
                                try
                                {
                                    CommonPlateUtils.ApplyFrameEndsOffset(closestToEnd.UnCutSegment, closestToEnd.UnCutSegment.ProfileCurve.GetCurve(), FrameSide.Right, planeEnd, isWallStart, _frameVectors.LeftToRight, _frame);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        private void UpdateSegments(List<TopProfileSegment> toUpdateSegmentGroup)
        {
            // Segments are updated in list order.
            for (var i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                UpdateTop(toUpdateSegmentGroup[i]);
            }
        }

        private void UpdateTop(TopProfileSegment segment)
        {
            try
            {
                if (segment != null)
                {
                    // A valid segment has its beams rebuilt; an invalid one has all its beams
                    // removed from the document.
                    if(FullTopBottomProfileUpdaterBase.TopProfileIsValid(segment, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsTopCornerRidges()))
                    {
                        Update(segment);
                    }
                    else
                    {
                        segment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
                    }
                }
            }
            catch
            {
            }
        }

        private void Update(ProfileSegment segment)
        {
            try
            {
                // The plate updater is chosen by stud type, so top plates and top covers use their
                // own updater.
                TopPlateUpdater.GetUpdater(_frameManager, _studType).Update(segment);
            }
            catch
            {
            }
        }

        private bool IsTopCover()
        {
            return !_isTopPlate;
        }

        private List<SegmentSplitInfo> GetTJoinSplitsForTopBottomPlateSplitting()
        {
            // FindAll returns a new list, so the stored T-join splits stay unchanged.
            return _neededTJoinSplits.FindAll(tJoin => !tJoin.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap));
        }

        internal double GetTopCoverSideWidth()
        {
            // Taken from the profile side data loaded by the constructor or the latest Update.
            return _profileSideData.SideWidth;
        }
    }
}
