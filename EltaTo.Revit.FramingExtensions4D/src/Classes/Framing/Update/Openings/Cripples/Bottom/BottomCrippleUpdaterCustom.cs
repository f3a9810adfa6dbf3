/*
 * Creates or updates the bottom cripple studs under an opening sill from the items of a custom
 * connection block. CreateUpdateBottomCrippleStuds picks the placement data, either copied from
 * the top cripples or from the bottom cripple manager, and builds a lengthened sill line. It then
 * hands both to CreateUpdateBottomCrippleBySide. That method syncs the manager's segments and, for
 * each left stud segment, gives every block item one framing beam slot. Each item's insert line is
 * translated, recomputed against the framing, checked for overlap and cut length, and then either
 * moves an existing beam, creates a new one or clears the slot. Placed beams are registered with
 * the opening overlay managers, and a static factory builds the updater with the shared overlay
 * manager.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB.Analysis;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public class BottomCrippleUpdaterCustom : IBottomCrippleUpdater
    {
        #region Utils
        /// <summary>
        /// Source of the frame, frame host, host level and document read in the constructor.
        /// </summary>
        private WallFramingManager _frameManager;

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly Level _frameHostLevel;
        private readonly FramingHost _frameHost;
        private readonly CustomConnectionBase _block;


        private readonly string _openingUid;
        private readonly double _openingBottomOffset;

        /// <summary>
        /// Passed to the bottom segments calculator. CreateUpdateBottomCrippleStuds may replace it
        /// with the top cripple segments and turn _useVerticalSegments on, which then holds for
        /// later calls on this instance.
        /// </summary>
        private List<VerticalFrameSegment> _verticalSegments;
        private bool _useVerticalSegments;
        /// <summary>
        /// Built once in the constructor and used only by GetInsertLine;
        /// CreateUpdateBottomCrippleBySide builds its own provider for the first line of each
        /// segment.
        /// </summary>
        private readonly BottomCrippleInsertLineProvider _topCrippleLineProvider;

        private Action<FamilyInstance, FramingBeam> _customRotate;

        /// <summary>
        /// Replaces the InsertLine of the given object in place with the slope calculator's result
        /// and returns that same object.
        /// </summary>
        protected CrippleInsertLineData ReCalculateYTranslatedLine(CrippleInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment,
                joinsToBottomSegment);

            return line;
        }
        #endregion


        #region T

        private readonly SharedSegmentAndSill _openingSill;
        private readonly OpeningOverlayManager _overlayManagerSingleton;

        protected readonly CrippleStudManager _crippleStudsManager;
        private readonly FrameOpening _fOpening;
        protected readonly IProfileIntersectionProvider _intersectManager;

        public BottomCrippleUpdaterCustom(
            WallFramingManager frameManager,
            OpeningOverlayManager overlayManagerSingleton,
            FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager,
            SharedSegmentAndSill openingSill,
            CrippleStudManager crippleStudsManager,
            string openingUid, double openingBottomOffset, CustomConnectionBase block, List<VerticalFrameSegment> verticalSegments = null, bool useVerticalSegments = false, List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign = null)
        {
            _frameManager = frameManager;

            _frame = _frameManager.Frame;
            _frameHost = _frameManager.FrameHost;
            _frameHostLevel = _frameManager.FrameHostLevel;
            // The document comes from the frame host rather than from a separate argument.
            _doc = _frameHost.Document;

            TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
            _topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);

            _openingUid = openingUid;
            _openingBottomOffset = openingBottomOffset;

            _verticalSegments = verticalSegments;
            _useVerticalSegments = useVerticalSegments;

            _openingSill = openingSill;
            _overlayManagerSingleton = overlayManagerSingleton;
            _fOpening = fOpening;
            _crippleStudsManager = crippleStudsManager;
            _intersectManager = intersectManager;

            _block = block;

            // Must stay last, since GetLineProvider reads _frame, _doc, _openingSill,
            // _overlayManagerSingleton, _intersectManager and _fOpening, all assigned above.
            _topCrippleLineProvider = GetLineProvider(_openingUid, _openingBottomOffset);
        }

        /// <summary>
        /// The placement data's Length is copied to the manager before the segments are walked;
        /// updatingJoinedOpening is not read here.
        /// </summary>
        public void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false)
        {
            BottomCrippleInsertLineProvider bottomCrippleInsertLineProvider = GetLineProvider(_openingUid, _openingBottomOffset);

            // The manager's segments are synced from placementData through a calculator built on
            // the sill line and, when enabled, the vertical segments, before the loop below reads
            // LeftStuds.
            CrippleSegmentSyncWithNeeded syncWithNeeded = new CrippleSegmentSyncWithNeeded(_crippleStudsManager,
                new BottomCrippleSegmentsCalculator(
                    _frame, bottomCrippleInsertLineProvider, sillLine,
                    _useVerticalSegments, _verticalSegments), _doc);

            syncWithNeeded.Sync(placementData);

            // When side profile cripples are framed together with the main cripples, the right
            // segment gets an empty framing beam if it has none.
            if (CrippleUpdaterBase.IsSideProfileOpeningSideCrippleTogetherWithMainCripples(_fOpening))
            {

                var segment = _crippleStudsManager.GetRightSegment();
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Any() == false)
                {
                    segment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                }
            }

            try
            {
                _crippleStudsManager.Length = placementData.Length;

                foreach (var segment in _crippleStudsManager.LeftStuds.Segments)
                {
                    if (segment?.ProfileCurve == null) continue;
                    // This is a return, not a continue: one locked beam stops the remaining
                    // segments as well, and the build-in-place parameter is not set for them.
                    if (segment.ProfileCurve.IsAnyBeamLocked(_doc))
                        return;

                    // The UIDs are reset on each run: no bottom, and the sill's bottom segment as
                    // top. The insert line data overrides either one when it is non-null.
                    segment.BottomUID = "";
                    segment.TopUID = _openingSill.Sill.BottomSegment.UID;

                    // The profile curve's end point seeds the provider, which takes it by ref and
                    // may move it; the untouched copy is kept for translating per item.
                    XYZ originalStartPointOnOpeningProfile = segment.ProfileCurve.GetEndPoint();
                    XYZ startPointOnOpeningProfile = originalStartPointOnOpeningProfile;
                    var bottomCrippleInsertLine = bottomCrippleInsertLineProvider.GetBottomCrippleInsertLine(ref startPointOnOpeningProfile);

                    if (bottomCrippleInsertLine.TopUID != null)
                    {
                        segment.TopUID = bottomCrippleInsertLine.TopUID;
                    }

                    if (bottomCrippleInsertLine.BottomUID != null)
                    {
                        segment.BottomUID = bottomCrippleInsertLine.BottomUID;
                    }

                    // The tag text is passed along with each beam to both overlay managers.
                    if (bottomCrippleInsertLine.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
                        segment.TMP_TAG = $"{nameof(CrippleInsertLineData.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)}";


                    // This is never reassigned in the loop, so every item is translated from the
                    // same base line and not from the previous item.
                    var previousInsertLine = bottomCrippleInsertLine;
                    int counter = 0;

                    // Sizes the segment's framing beam list to the block's total beam count, so
                    // counter can address one slot per block item.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);


                    foreach (var item in GetItemsToPlace(_doc))
                    {
                        FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter];
                        fb.RemoveSetting("SideCutOutCripple");

                        FamilyInstance beam = fb.GetBeam(_doc) as FamilyInstance;

                        // Deleted or locked slots are skipped; counter still moves on so
                        // following items keep their own slots.
                        if (DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, segment.ProfileCurve) ||
                            BeamCreator.IsBeamLocked(beam))
                        {
                            counter++;
                            continue;
                        }

                        // Placement happens in two steps. The along-axis translation is applied
                        // and the line recomputed first; the X-to-Y translation and its slope
                        // recalculation follow after the joins are read.
                        var translation = Transform.CreateTranslation(item.TranslationFromZeroXAxis);

                        var translatedInsertLine = previousInsertLine.Transform(translation) as CrippleInsertLineData;
                        // Move settings stored on the framing beam may shift the line along the
                        // wall's left-to-right direction.
                        translatedInsertLine.InsertLine = MoveStudService.MoveStudLineIfHasSettings(translatedInsertLine.InsertLine, fb, _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                        // The start point is translated by the same offset as the line. A null
                        // result clears the slot and moves counter on, so later items keep their
                        // own slots.
                        translatedInsertLine = GetInsertLine(segment, translatedInsertLine, translation.OfPoint(originalStartPointOnOpeningProfile),
                            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment) as CrippleInsertLineData;
                        if (translatedInsertLine == null)
                        {
                            fb?.RemoveAll(_doc);
                            counter++;
                            continue;
                        }

                        // Joins are taken from the recomputed line before the Y translation is
                        // applied.
                        fb.JoinstoOnEnd = translatedInsertLine.JoinsOnEnd;
                        fb.JoinstoOnStart = translatedInsertLine.JoinsOnStart;

                        translatedInsertLine = (CrippleInsertLineData)translatedInsertLine.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

                        translatedInsertLine = ReCalculateYTranslatedLine(translatedInsertLine, item.TranslationFromXAxisToYAxis, joinsToTopSegment, joinsToBottomSegment);
                        // A beam is placed only if the overlay manager accepts the line and the
                        // cut length exceeds the minimum.
                        if (IsAllowedToPlace(translatedInsertLine, item.Symbol.Symbol) && IsCutLengthValid(segment, translatedInsertLine))
                        {
                            // An existing beam is only relocated. Otherwise a new beam is created
                            // and the slot gets a new FramingBeam built from the new beam and the
                            // old entry.
                            if (beam != null)
                            {
                                UtilsWallPlus.AssignLocationCurve(beam, translatedInsertLine.InsertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                            }
                            else
                            {
                                beam = CreateBeam(item, translatedInsertLine);
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter] = new FramingBeam(beam, fb);
                            }

                            if (beam != null)
                            {
                                UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                            }
                        }
                        else
                        {
                            // On rejection the slot's elements are removed and beam is nulled, so
                            // nothing is registered below.
                            fb?.RemoveAll(_doc);
                            beam = null;
                        }
                        counter++;

                        // Registers in the injected overlay manager and also in the static one;
                        // when built through the factory, both are the same object.
                        if (beam != null)
                            _overlayManagerSingleton.Add(beam, StudType.BottomCripleStud, _openingUid, segment.TMP_TAG);

                        if (beam != null)
                            OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.BottomCripleStud, _openingUid, segment.TMP_TAG);

                    }

                    // Runs once per segment, after all of its block items are handled.
                    CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _block);
                }
            }
            catch
            {
                //ignored
            }
        }
        #endregion


        /// <summary>
        /// Applies the common stud parameters first, then the top slope and flange taken from the
        /// opening sill.
        /// </summary>
        public void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (beam != null)
            {
                StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(_openingSill, beam, fb, _frame);
            }
        }

        /// <summary>
        /// Each call returns a new provider built from the current fields and the given UID and
        /// bottom offset.
        /// </summary>
        public BottomCrippleInsertLineProvider GetLineProvider(string openingUid, double openingBottomOffset)
        {
            return new BottomCrippleInsertLineProvider(_frame, _doc, _openingSill,
                _overlayManagerSingleton,
                _intersectManager, openingUid, _fOpening, openingBottomOffset);
        }

        /// <summary>
        /// Recomputes the line from the given start point, taken along the wall to where the
        /// incoming line stands (so a user move of the line is kept); the out segments are looked
        /// up from the resulting top and bottom UIDs.
        /// </summary>
        public IInsertLineData GetInsertLine(VerticalFrameSegment segment, IInsertLineData line, XYZ originalStartPointOnOpeningProfile, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Normalize();
            // The start point keeps only the incoming line's offset along the wall. For example,
            // original (0,0,0), line start (5,0,3) and left-to-right (1,0,0) give a dot product of
            // 5 and a start point of (5,0,0), so the vertical and normal offsets are dropped.
            XYZ startPointOnOpeningProfile = originalStartPointOnOpeningProfile +
                leftToRight * (line.InsertLine.GetEndPoint(0) - originalStartPointOnOpeningProfile).DotProduct(leftToRight);
            CrippleInsertLineData bottomCrippleInsertLine = _topCrippleLineProvider.GetBottomCrippleInsertLine(ref startPointOnOpeningProfile);

            // The top and bottom segments are looked up by the UIDs the provider put on the
            // recomputed line.
            joinsToTopSegment = _frameManager.Frame.FindTopProfileSegment(bottomCrippleInsertLine.TopUID);
            joinsToBottomSegment = _frameManager.Frame.FindBottomProfileSegment(bottomCrippleInsertLine.BottomUID);

            return bottomCrippleInsertLine;
        }

        /// <summary>
        /// Analyzes the block at the origin with offset 0, using the host's left-to-right direction
        /// and its normal for both direction arguments. It runs once per segment, and each returned
        /// item carries its symbol and its two translations.
        /// </summary>
        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            XYZ zero = XYZ.Zero;
            double offset = 0;
            var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc);

            return analyzer.AnalyzeT(zero, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal, _frameHost.Fv.Normal, offset);
        }

        /// <summary>
        /// Creates the beam on the host level for the given line and tags it with the opening UID;
        /// joins follow the tool's disallow-joins setting.
        /// </summary>
        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc,
                item.Symbol.Symbol, _frameHostLevel, insertLine.InsertLine,
                _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, _openingUid);
        }

        public bool IsAllowedToPlace(CrippleInsertLineData insertLine, FamilySymbol fs)
        {
           // This checks against the static overlay manager, not the injected one, for a bottom
           // cripple of this opening.
           return OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine.InsertLine, fs, null, StudType.BottomCripleStud, _openingUid, _frame.Get180());
        }


        public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, CrippleInsertLineData insertLine)
        {
            // Half of each flange is taken off the line length. For example, length 2.0 with top
            // flange 0.2 and bottom flange 0.1 gives 2.0 − 0.1 − 0.05 = 1.85. The comparison is
            // strict, so a result equal to the minimum fails.
            return insertLine.InsertLine.Length - insertLine.TopFlange / 2 - insertLine.BottomFlange / 2 >
                   _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType
                       .BottomCripleStud);
        }

        /// <summary>
        /// Does nothing without a bottom cripple manager, and any exception ends the pass silently.
        /// The top cripple length is passed to whichever manager supplies the placement data.
        /// </summary>
        public void CreateUpdateBottomCrippleStuds(bool headerFrameExists)
        {
            try
            {
                if (_fOpening?.BottomCrippleStudsManager != null)
                {
                    double topCrippleLength = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
                    CripplePlacementData placementData = null;

                    // When aligned with the top cripples, the top manager's placement data is
                    // used. If vertical segments are not already in use and top cripples are
                    // allowed, the top cripple segments replace the vertical segments for this and
                    // later calls.
                    if (_fOpening.BottomCrippleStudsManager.AlignBottomCripplesWithTopCripples)
                    {
                        placementData = _fOpening.TopCrippleStudsManager.GetCripplePlacementData(topCrippleLength,
                            _frame, _doc, _fOpening, spacingAndOffsetSetManually: true);

                        if (!_useVerticalSegments && OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
                        {
                            _verticalSegments = TopCripplesFroBottomCrippleAlign;
                            _useVerticalSegments = true;
                        }
                    }
                    else
                    {
                        placementData = _fOpening.BottomCrippleStudsManager.GetCripplePlacementData(topCrippleLength,
                                              _frame, _doc, _fOpening, spacingAndOffsetSetManually: true);
                    }


                    LengthenCrippleZoneSpecialCase lengthenerSpecialCase = new LengthenCrippleZoneSpecialCase(_frameManager);

                    // The sill line is taken from the sill framer and may be lengthened for the
                    // opening before it bounds the cripple zone.
                    Line sillLine =
                        lengthenerSpecialCase.LengthenSillCrippleZone(
                            CustomSillFramer.GetSillLine(_fOpening, _frame, _doc), _fOpening);

                    CreateUpdateBottomCrippleBySide(placementData, sillLine);
                }
            }
            catch { }
        }

        /// <summary>
        /// Set only in the constructor; the factory supplies the list OpeningUpdater keeps for
        /// aligning bottom cripples with top cripples.
        /// </summary>
        protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;
        private readonly RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;
    }

    public static class BottomCrippleUpdaterFactory
    {
        /// <summary>
        /// Every call returns a BottomCrippleUpdaterCustom wired to OpeningUpdater's static overlay
        /// manager, so both overlay registrations in the updater go to the same manager.
        /// </summary>
        public static IBottomCrippleUpdater Create(WallFramingManager frameManager, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, SharedSegmentAndSill openingSill,
            CrippleStudManager bottomCrippleStudsManager, string openingUid, double openingBottomOffset,
            bool useVerticalSegments, List<VerticalFrameSegment> verticalSegments, CustomConnectionBase block)
        {
            return new BottomCrippleUpdaterCustom(frameManager, OpeningUpdater.OverlayManagerSingelton, fOpening,
                intersectManager, openingSill,
                bottomCrippleStudsManager, openingUid, openingBottomOffset, block, verticalSegments, useVerticalSegments, OpeningUpdater._topCripplesFroBottomCrippleAllign);

        }

        public static bool IsNewCustomCripples(CrippleStudManager bottomCrippleStudsManager)
        {
            return true;
        }
    }
}
