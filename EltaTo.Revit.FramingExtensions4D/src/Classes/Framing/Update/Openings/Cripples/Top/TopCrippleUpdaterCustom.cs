/*
 * Creates, moves or deletes the top cripple studs above an opening header, placing one group of
 * beams per cripple position as laid out by a custom connection block. CreateUpdateTopCripples
 * decides whether cripples are allowed, and CreateUpdateTopCrippleStuds picks the placement data
 * from the alignment settings. CreateUpdateTopCrippleBySide then syncs the stud segments and, for
 * each segment, turns the base insert line into one line per block item. Each item's line is
 * shifted along the wall, re-intersected, shifted across the wall and recalculated for slope, then
 * validated before a beam is reused or created. Each segment's base line is collected and appended
 * to a shared list passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public class TopCrippleUpdaterCustom : ITopCrippleUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly Level _frameHostLevel;
        private readonly FramingHost _frameHost;
        protected readonly CustomConnectionBase _block;
        protected readonly string _openingUid;
        protected readonly double _topOffset;
        protected readonly List<VerticalFrameSegment> _verticalSegments;
        protected readonly bool _useVerticalSegments;
        private readonly TopCrippleInsertLineProvider _topCrippleLineProvider;
        private Action<FamilyInstance, FramingBeam> _customRotate;
        private readonly SharedSegmentAndHeader _openingHeader;
        private readonly OpeningOverlayManager _overlayManagerSingleton;
        protected readonly CrippleStudManager _topCrippleStudsManager;
        private readonly FrameOpening _fOpening;
        protected readonly IProfileIntersectionProvider _intersectManager;
        /// <summary>
        /// List owned by the caller that receives the base lines of the placed top cripples; its
        /// name is kept as it stands.
        /// </summary>
        protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;
        private readonly EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;
        /// <summary>
        /// Mutates the passed data in place and returns the same object, replacing only its line
        /// with the slope-aware recalculation for the given cross-wall shift.
        /// </summary>
        protected CrippleInsertLineData ReCalculateYTranslatedLine(
            CrippleInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine =
                _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment,
                    joinsToBottomSegment);
            return line;
        }

        public TopCrippleUpdaterCustom(
            WallFramingManager frameManager, OpeningOverlayManager overlayManagerSingleton,
            FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager,
            SharedSegmentAndHeader openingHeader,
            CrippleStudManager topCrippleStudsManager,
            string openingUid, double topOffset, CustomConnectionBase block,
            List<VerticalFrameSegment> verticalSegments = null,
            bool useVerticalSegments = false,
            List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign = null, SerializedTypeByDepth topBottomTrimmerSymbol = null)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _frameHost = _frameManager.FrameHost;
            _frameHostLevel = _frameManager.FrameHostLevel;
            _doc = _frameHost.Document;
            _topBottomRotateBySlopeCalculator = new  EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.RotateBySlopeAndPushToSideReCalculator(frameManager);
            TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
            _openingUid = openingUid;
            _topOffset = topOffset;
            _verticalSegments = verticalSegments;
            _useVerticalSegments = useVerticalSegments;
            _openingHeader = openingHeader;
            _overlayManagerSingleton = overlayManagerSingleton;
            _fOpening = fOpening;
            _topCrippleStudsManager = topCrippleStudsManager;
            _intersectManager = intersectManager;
            _block = block;
            // Kept for GetInsertLine; it is built with the same opening UID and top offset as the
            // provider that CreateUpdateTopCrippleBySide builds per call.
            _topCrippleLineProvider = GetLineProvider(_openingUid, _topOffset);
        }

        /// <summary>
        /// Returns the base insert line of each processed left segment; it returns early with the
        /// lines gathered so far when a segment has a locked beam, and with a partial list when an
        /// exception is swallowed.
        /// </summary>
        public virtual List<VerticalFrameSegment> CreateUpdateTopCrippleBySide(CripplePlacementData placementData)
        {
            TopCrippleInsertLineProvider trimmerInsertLineDataProvider =
                GetLineProvider(_openingUid, _topOffset);
            CrippleSegmentSyncWithNeeded crippleSegmentSyncWithNeeded =
                new CrippleSegmentSyncWithNeeded(_topCrippleStudsManager,
                    new TopCrippleSegmentsCalculator(_frame, trimmerInsertLineDataProvider,
                        _useVerticalSegments, _verticalSegments), _doc);
            // Brings the manager's stud segments in line with the placement data before they are
            // iterated below.
            crippleSegmentSyncWithNeeded.Sync(placementData);
            // For this opening type the right segment must own at least one framing beam entry, so
            // an empty one is added when there is none.
            if (CrippleUpdaterBase.IsSideProfileOpeningSideCrippleTogetherWithMainCripples(_fOpening))
            {
                var right = _topCrippleStudsManager.GetRightSegment();
                if (!right.ProfileCurve.FramingBeamsMngr.FramingBeams.Any())
                {
                    right.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                }
            }
            List<VerticalFrameSegment> newStudsProfileSegment = new List<VerticalFrameSegment>();
            try
            {
                _topCrippleStudsManager.Length = placementData.Length;
                foreach (var verticalSegment in _topCrippleStudsManager.LeftStuds.Segments)
                {
                    if (verticalSegment?.ProfileCurve != null)
                    {
                        // A locked beam on any segment stops the whole update, leaving this and
                        // later segments untouched.
                        if (verticalSegment.ProfileCurve.IsAnyBeamLocked(_doc))
                        {
                            return newStudsProfileSegment;
                        }

                        // The top join is cleared and reset only if the provider finds one, while
                        // the bottom always sits on the header's top segment.
                        verticalSegment.TopUID = "";
                        verticalSegment.BottomUID = _openingHeader.Header.TopSegment.UID;
                        var start = verticalSegment.ProfileCurve.GetStartPoint();
                        // Keeps the start point before the provider rewrites it through ref,
                        // because each item's line is re-derived from this unmodified point.
                        XYZ beforeCalculateInsertLine = start;

                        var insertLine = trimmerInsertLineDataProvider.GetTopCrippleInsertLineData(ref start);
                        if (insertLine.TopUID != null)
                        {
                            verticalSegment.TopUID = insertLine.TopUID;
                        }

                        var baseInsertLine = insertLine;


                        int i = 0;
                        // Resizes the segment's framing beam list to the block's total beam count,
                        // so index i can address one framing beam per item to place.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(
                            verticalSegment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
                        // Items come from analysing the block at the origin with zero width
                        // offset, so their translations are relative offsets applied to the base
                        // line.
                        var toPlace = GetItemsToPlace(_doc);

                        foreach (var item in toPlace)
                        {
                            FramingBeam fb = verticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                            fb.RemoveSetting("SideCutOutCripple");
                            FamilyInstance beam = fb.GetBeam(_doc) as FamilyInstance;
                            // A stud removed by its delete setting or a locked beam is left as it
                            // is, but i still advances so later items keep their own beam slots.
                            if (DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, verticalSegment.ProfileCurve, true)
                                || BeamCreator.IsBeamLocked(beam))
                            {
                                i++;
                                continue;
                            }

                            // The X translation moves the base line along the wall to this item's
                            // position, and any stored user move of the stud is applied on top.
                            var xTranslation = Transform.CreateTranslation(item.TranslationFromZeroXAxis);
                            var move = baseInsertLine.Transform(xTranslation) as CrippleInsertLineData;

                            move.InsertLine = MoveStudService.MoveStudLineIfHasSettings(
                                move.InsertLine, fb, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                            ProfileSegment joinsToTopSegment;
                            ProfileSegment joinsToBottomSegment;
                            // The line is recalculated from the original start point shifted by
                            // this item's X translation and the user move, so each item finds its
                            // own top and bottom intersections. The joined segments are needed for the Y
                            // recalculation and for the parameters.
                            move = GetInsertLine(verticalSegment, move, xTranslation.OfPoint(beforeCalculateInsertLine),
                                out joinsToTopSegment, out joinsToBottomSegment) as CrippleInsertLineData;
                            // No recalculated line means the item cannot be placed, so its
                            // existing beam is removed.
                            if (move == null)
                            {
                                fb?.RemoveAll(_doc);
                                i++;
                                continue;
                            }

                            // Join targets are taken from the line before the Y shift, which does
                            // not change which elements are joined.
                            fb.JoinstoOnEnd = move.TopIntersectCustom;
                            fb.JoinstoOnStart = move.JoinsOnStart;
                            // Shifts the line across the wall by the item's offset, and then
                            // recalculates it so the slope at the joined top and bottom segments
                            // is respected.
                            move = move.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as
                                CrippleInsertLineData;
                            move = ReCalculateYTranslatedLine(move, item.TranslationFromXAxisToYAxis,
                                joinsToTopSegment,
                                joinsToBottomSegment);
                            // A beam is kept only if the line points bottom-to-top, the header
                            // exists, the overlay manager allows it and the cut length exceeds the
                            // minimum.
                            if (IsAllowedToPlace(move, item.Symbol.Symbol) && IsCutLengthValid(
                                verticalSegment, move))
                            {
                                if (beam != null)
                                {
                                    // An existing beam is reused by assigning it the new location
                                    // curve and symbol.
                                    UtilsWallPlus.AssignLocationCurve(beam, move.InsertLine,
                                        item.Symbol.Symbol,
                                        verticalSegment.ProfileCurve.FramingBeamsMngr,
                                        _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                                }
                                else
                                {
                                    // The new beam replaces the slot's framing beam entry,
                                    // wrapping the new instance together with the previous entry.
                                    beam = CreateBeam(item, move);
                                    verticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[i] =
                                        new FramingBeam(beam, fb);
                                }

                                if (beam != null)
                                {
                                    UpdateParameters(beam, item, verticalSegment, joinsToTopSegment,
                                        joinsToBottomSegment, fb);
                                }
                            }
                            else
                            {
                                // A rejected line removes the slot's beam, and clearing beam keeps
                                // it out of the overlay manager.
                                fb?.RemoveAll(_doc);
                                beam = null;
                            }

                            i++;
                            if (beam != null)
                            {
                                // Registered beams let later overlap checks for this opening see
                                // this cripple.
                                _overlayManagerSingleton.Add(beam, StudType.TopCrippleStud, _openingUid, verticalSegment.TMP_TAG);
                            }
                        }

                        // Only the segment's base insert line is returned, one per segment,
                        // regardless of how many block items were placed.
                        newStudsProfileSegment.Add(new VerticalFrameSegment(insertLine.InsertLine, 0));
                        CustomJoinUpdaterUtils.SetBuildInPlaceParameter(verticalSegment, _doc, _block);
                    }
                }
            }
            catch { }

            return newStudsProfileSegment;
        }

        public void UpdateParameters(
            FamilyInstance beam, CustomJoinItemAnalyzed item,
            VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (beam != null)
            {
                StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                // Applies the general stud parameters first, then the top slope and flange taken
                // from the opening header.
                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(_openingHeader, beam, fb, _frame, true);
            }
        }

        public TopCrippleInsertLineProvider GetLineProvider(string openingUid, double topOffset)
        {
            return new TopCrippleInsertLineProvider(
                _frame, _doc, _openingHeader, _overlayManagerSingleton,
                _intersectManager, openingUid, _fOpening, topOffset);
        }

        /// <summary>
        /// Returns the insert line data for the given start point, taken along the wall to where
        /// the passed line stands (so a user move of the line is kept), plus the top and bottom
        /// profile segments it joins. The segments are null when their UIDs are not found.
        /// </summary>
        public IInsertLineData GetInsertLine(
            VerticalFrameSegment segment, IInsertLineData line, XYZ originalStartPointOnOpeningProfile,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Normalize();
            XYZ originalEndPointsOfGeneratingInsertLines = originalStartPointOnOpeningProfile +
                leftToRight * (line.InsertLine.GetEndPoint(0) - originalStartPointOnOpeningProfile).DotProduct(leftToRight);
            // The provider rewrites this point through ref, which is why a local copy is passed.
            var cripplelineData = _topCrippleLineProvider.GetTopCrippleInsertLineData(
                ref originalEndPointsOfGeneratingInsertLines);
            joinsToTopSegment = _frameManager.Frame.FindTopProfileSegment(cripplelineData.TopUID);
            joinsToBottomSegment = _frameManager.Frame.FindBottomProfileSegment(cripplelineData.BottomUID);
            return cripplelineData;
        }

        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            var startPointCenter = XYZ.Zero;
            var widthOffset = 0d;
            // The analyzer uses the current layer width and the frame's symbol and dimension
            // provider, with the frame host's left-to-right and normal vectors as axes.
            var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc, null, null, _frame.GetIFamilySymbolAndDimensionDataProvider());
            return analyzer.AnalyzeT(startPointCenter, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal, _frameHost.Fv.Normal, widthOffset);
        }


        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            // New beams are placed on the frame host's level, tagged with the opening UID, and
            // follow the tool's disallow-joins setting.
            return BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                _frameHost.UniqueId, _doc, item.Symbol.Symbol, _frameHostLevel,
                insertLine.InsertLine, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value,
                false, _openingUid);
        }

        public bool IsAllowedToPlace(CrippleInsertLineData insertLine, FamilySymbol fs)
        {
            var headerExists = true;
            // If HeaderExists throws, headerExists stays true and only the other two conditions
            // decide.
            try
            {
                headerExists = _openingHeader.Header.HeaderExists(_doc);
            }
            catch { }

            // A reversed or sloped line fails the direction check, so a cripple whose bottom point
            // ended up above its top is rejected.
            return insertLine.InsertLine.Direction.IsAlmostEqualTo(_frame.CommonWallFrameInfo.FrameV.BottomToTop) &&
                    headerExists &&
                    _overlayManagerSingleton.CanAddElement(
                        insertLine.InsertLine, fs,
                        insertLine.TopIntersectCustom, StudType.TopCrippleStud, _openingUid,
                        _frame.Get180());
        }

        public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, CrippleInsertLineData insertLine)
        {
            // Half of each flange is subtracted, since the stud ends at the flange centre lines;
            // for example, a length of 1.0 with flanges 0.2 and 0.1 gives 0.85, which must exceed
            // the minimal distance for top cripples.
            return insertLine.InsertLine.Length - insertLine.TopFlange / 2 - insertLine.BottomFlange / 2 >
                _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopCrippleStud);
        }

        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            // When top cripples are not allowed, all cripples of the opening's top manager are
            // deleted.
            if (OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
            {
                CreateUpdateTopCrippleStuds();
            }
            else
            {
                FrameDeleter.Delete(_fOpening.TopCrippleStudsManager, _doc);
            }
        }

        private void CreateUpdateTopCrippleStuds()
        {
            try
            {
                if (_fOpening?.TopCrippleStudsManager != null)
                {
                    var topCrippleStudsManager = _fOpening.TopCrippleStudsManager;

                    // An opening above blocks diagonal placing of these cripples.
                    if (_overlayManagerSingleton.IsAnyOpeningAbove(_fOpening))
                    {
                        topCrippleStudsManager.DiagonalPlacingCripple = false;
                    }

                    double length = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);

                    // Placement data is derived from the cripple length, the frame and the
                    // opening.
                    var topCrippleStudsPlacementData = topCrippleStudsManager.GetCripplePlacementData(length, _frame, _doc, _fOpening);

                    // With alignment to studs enabled, the placement data is used as computed.
                    if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
                    {
                        var newStudsProfileSegment = CreateUpdateTopCrippleBySide(topCrippleStudsPlacementData);
                        TopCripplesFroBottomCrippleAlign.AddRange(newStudsProfileSegment);
                    }
                    else
                    {
                        if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                        {
                            // Aligning to the nearest left stud changes the manager, so the
                            // placement data is computed again afterwards.
                            new OpeningCripplesFreeAlligner(_frame, _doc).Allign(topCrippleStudsManager, _fOpening);
                            topCrippleStudsPlacementData =
                                topCrippleStudsManager.GetCripplePlacementData(length, _frame, _doc, _fOpening);
                        }
                        else
                        {
                            // Without either alignment mode, an offset-from-start spacing on the
                            // manager is switched to centered.
                            if (topCrippleStudsManager.SpacingType == CrippleSpacingType.OffsetFromStart)
                            {
                                topCrippleStudsManager.SpacingType = CrippleSpacingType.Centered;
                            }
                        }
                        var newStudsProfileSegment = CreateUpdateTopCrippleBySide(topCrippleStudsPlacementData);
                        TopCripplesFroBottomCrippleAlign.AddRange(newStudsProfileSegment);
                    }
                }
            }
            catch { }
        }
    }
}
