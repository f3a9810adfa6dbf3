/*
 * Builds a curve model of one wall frame for placing noggings: plate lines, side segments,
 * vertical framing and virtual opening bounds are collected into Outer, and box lists record where
 * noggings are kept out or allowed. The constructor creates the top and bottom profile updaters
 * and runs Init once. Init fills the plates first, then takes one of two branches: horizontal
 * members and opening headers and sills for vertical noggings, or studs, T-joins and opening
 * bounds for the other nogging types. Most steps catch and drop their own exceptions, so a failed
 * step leaves a partly filled model. GetCalculated passes Outer and the stored frame state to
 * CalculatedOuterProfile.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile {
  /// <summary>
  /// Outer, ProtectionBoxesCripples, ProtectionBoxesOpenings and AllowedBoxes are public and filled
  /// during construction. Nothing here clears them, so each instance describes a single build of a
  /// single frame.
  /// </summary>
  public class FrameAsCurveModel {
    /// <summary>
    /// Frame whose plates, studs, openings and T-joins are read. FillTopBottomAndSide may also
    /// write its BottomProfileNodes and TopProfileNodes when it falls back to the needed profile
    /// models.
    /// </summary>
    private readonly TotalFrame _frame;

    private readonly Document _doc;

    /// <summary>
    /// Only stored here and passed on to CalculatedOuterProfile in GetCalculated.
    /// </summary>
    private readonly FrameDatumPlane _profilePlane;

    /// <summary>
    /// Set at the start of Init from the frame's start-to-end direction. Every left or right shift
    /// of an opening bound, and every box width measurement, runs along this vector, so it must be
    /// set before any fill step.
    /// </summary>
    private XYZ _frameStartToEndDir;

    /// <summary>
    /// Read from the datum plane in the constructor. The diagonal cripple boxes and the T-join gap
    /// lines are raised or spread 50 units along it.
    /// </summary>
    private readonly XYZ _frameBottomToTopDirection;

    /// <summary>
    /// When true, opening bounds are still computed and can still add cripple protection boxes, but
    /// the bound segments are not returned in verticalBounds.
    /// </summary>
    private bool _dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;

    /// <summary>
    /// Settings of the nogging being modelled. Stud type, bay type, placement limits and the
    /// cross-cripple flags choose most branches below.
    /// </summary>
    public NoggingInfo _noggingInfo;

    /// <summary>
    /// When true and the mode is None, each beam of an opening vertical segment becomes its own
    /// entry instead of one entry per segment.
    /// </summary>
    private readonly bool _includeAllKingStuds;

    /// <summary>
    /// Passed to TotalFrameUtils.AddSeparateSegments only for top cripple segments and header or
    /// sill cripple ridges. Bottom cripples and trimmers always get false.
    /// </summary>
    public readonly bool allowDiagonalCriples;

    /// <summary>
    /// Supplies the datum plane directions, the host normal, the frame configuration and the needed
    /// top and bottom profile models used as fallbacks.
    /// </summary>
    private readonly WallFramingManager _frameManager;

    /// <summary>
    /// Gates the support-stud pass in FillVerticalStudsRidgesAndAdditionalVertical. Each support
    /// stud must also pass AdditionalSupportFilter.
    /// </summary>
    public bool AddSupportStuds;

    /// <summary>
    /// When true, each T-join beam found in AddTJoin gets its own FramingBeamsManager instead of
    /// sharing the T-join centre segment's manager. A layer gap forces the same result.
    /// </summary>
    public bool ADD_SEPARATE_T_BEAMS;

    /// <summary>
    /// The bridging mode as passed to the constructor. Init and the opening methods work on local
    /// copies that may be switched to None or Long, but GetCalculated always receives this original
    /// value.
    /// </summary>
    private NoggingBridgingMode _applyBridging;

    /// <summary>
    /// Holds the plate, side, vertical and horizontal lists built by Init. It is replaced once at
    /// the start of Init.
    /// </summary>
    public OuterProfile Outer { get; set; }

    public List<CurveAndVerticalSegment> VerticalSegments { get; set; } = new List<CurveAndVerticalSegment>();

    /// <summary>
    /// Null filters and transforms mean default behaviour; each consumer swaps in accept-all or its
    /// own default. Construction runs the whole build, so Outer and the box lists are complete, or
    /// partly filled after a swallowed exception, before GetCalculated can be called.
    /// </summary>
    public FrameAsCurveModel(
      NoggingInfo noggingInfo,
      Document doc,
      TotalFrame frame,
      FrameDatumPlane profilePlane,
      WallFramingManager frameManager,
      FramingUpdater framingUpdater,
      NoggingBridgingMode applyBridging,
      bool addSeparateTBeams = true,
      bool includeAllKingStuds = false,
      bool allowDiagonalCriples = false,
      bool dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers = false,
      bool addSupportStuds = false,
      Predicate<AdditionalVerticalAdditionalStudCreateData> aditionalSupportFilter = null,
      Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null,
      Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
      Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null) {
      _applyBridging = applyBridging;

      // The field initializer with its accept-all default has already run at this point, so only a
      // non-null argument replaces it.
      if (aditionalSupportFilter != null) AdditionalSupportFilter = aditionalSupportFilter;

      _noggingInfo = noggingInfo;
      _frame = frame;
      _doc = doc;
      _profilePlane = profilePlane;
      _frameManager = frameManager;
      // Cached because AddDiagonalProtectionBoxes and AddTJoin lift their geometry along this
      // direction.
      _frameBottomToTopDirection = frameManager.DatumPlane.BottomToTop;
      _includeAllKingStuds = includeAllKingStuds;
      this.allowDiagonalCriples = allowDiagonalCriples;
      _dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers = dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
      AddSupportStuds = addSupportStuds;
      ADD_SEPARATE_T_BEAMS = addSeparateTBeams;

      // For SplitAtDouble bays, per-beam king stud entries are forced on, whatever the
      // includeAllKingStuds argument said.
      if (_noggingInfo.BayType == NoggingBayType.SplitAtDouble) _includeAllKingStuds = true;

      // Both updaters are built from the framing updater's opening boxes and pending T-join and
      // plate split lists. FillTopBottomAndSide uses them only when the frame has no top or bottom
      // plate segments of its own.
      var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(frame, frameManager,
        framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits,
        framingUpdater.SetFlangeForTop, false);
      var topProfileUpdater = TopProfileUpdaterFactory.Create(frameManager,
        framingUpdater.OpeningBoxes, framingUpdater._neededTJoinSplits, framingUpdater._neededTopBottomPlateSplits,
        framingUpdater.SetFlangeForTop, false);

      // Init gets the caller's mode by value. Its local reassignments, such as None for
      // split-by-others noggings, do not reach _applyBridging.
      Init(bottomProfileUpdater, topProfileUpdater, applyBridging, additionalHorizontalElementFilter,
        filterNoggingManagers,
        includeAllKingStuds, transformAdditionalSplitCrossedStudsCurve);
    }

    /// <summary>
    /// Runs the whole build in a fixed order: direction, empty Outer, plates, then one branch by
    /// stud type. One catch wraps everything, so an exception leaves Outer with whatever was added
    /// before it. The includeOnlyMostOutsidKings parameter receives the constructor's
    /// includeAllKingStuds value.
    /// </summary>
    private void Init(BottomProfileUpdater bottomProfileUpdater, TopProfileUpdater topProfileUpdater,
      NoggingBridgingMode applyBridging,
      Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter,
      Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
      bool includeOnlyMostOutsidKings = false,
      Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null) {
      try {
        // Must come first: every later step shifts or measures along this direction.
        _frameStartToEndDir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

        // A fresh profile. The Fill and Add methods append to its lists and never create them,
        // apart from the plate and side lists set in FillTopBottomAndSide.
        Outer = new OuterProfile {
          VerticalsAndOpenings = new List<CurveAndVerticalSegment>()
        };


        // Plates go first because opening bounds and placement boxes are clipped against
        // Outer.BottomProfile and Outer.TopProfile. The fallback path may also set the frame's
        // profile nodes that the ridge pass reads.
        FillTopBottomAndSide(_frameManager, bottomProfileUpdater, topProfileUpdater);

        // Vertical noggings run across horizontal members, so this branch collects horizontal
        // noggings, additional horizontals, headers and sills. The else branch collects vertical
        // studs and opening bounds for horizontal or diagonal noggings.
        if (StudTypeUtilities.IsVerticalNogging(_noggingInfo.StudsType)) {
          Predicate<Element> filterElement = null;

          // When other elements split this blocking, the mode becomes None and only elements
          // flagged as split parts count as splitters.
          if (_noggingInfo.OtherElementsSplitsThisNogging) {
            // Forcing None also makes FillHorizontalNoggingsAndAdditionalHorizontal run, since
            // that method acts only in None mode. filterElement then keeps only beams flagged as
            // split parts.
            applyBridging = NoggingBridgingMode.None;
            filterElement = e => {
              return e.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.SplitPart);
            };
          }

          // Keeps managers whose settings mark them as splitting other noggings. When this nogging
          // is split by others, every manager is kept. A null list gives null.
          Func<List<NoggingsManager>, List<NoggingsManager>> preprocessNoggingManager = nms => {
            if (nms == null) return null;

            return nms.Where(nm => nm.Settings.Settings.ThisElementsSplitsOtherNoggings ||
                                   _noggingInfo.OtherElementsSplitsThisNogging).ToList();
          };

          // The default filter applies only when the caller passed none. A caller-supplied filter
          // replaces it completely.
          if (filterNoggingManagers == null) filterNoggingManagers = preprocessNoggingManager;


          // The mode here may be the None set above. In every other mode the call adds nothing.
          FillHorizontalNoggingsAndAdditionalHorizontal(applyBridging, additionalHorizontalElementFilter,
            filterNoggingManagers, transformAdditionalSplitCrossedStudsCurve, filterElement);
          // Headers, sills and placement boxes of every opening. Then gap boxes for T-joins with a
          // layer gap.
          AddOpeningHorizontals();
          AddTJoinProtectionBoxes();
        }
        else {
          // For automatic diagonal placement on long bays, existing horizontal noggings from some
          // earlier managers are added as crossing members before the verticals.
          if (_noggingInfo.DiagonalSettings.PlacementType == DiagonalNoggingPlacementType.Automatic &&
              _noggingInfo.IsLongBays()) {
            // The result becomes the manager list used by GetAllNoggingSegments. For managers [A
            // manual, B automatic, C this nogging], indexOf is 2. The loop adds A and skips B, so
            // only A's noggings are used. If this nogging's manager is missing, the list is empty.
            filterNoggingManagers = noggingmanagers => {
              var toRemove = new List<NoggingsManager>();
              var indexOf = noggingmanagers.FindIndex(x => x.Settings.Settings == _noggingInfo);
              if (indexOf != -1)
                for (var i = 0; i < indexOf; i++)
                  if (noggingmanagers[i].Settings.Settings.DiagonalSettings.PlacementType !=
                      DiagonalNoggingPlacementType.Automatic)
                    toRemove.Add(noggingmanagers[i]);
              return toRemove;
            };
            // No element filter is passed, so every beam of the selected managers is added.
            FillHorizontalNoggings(filterNoggingManagers);
          }

          // Studs, additional verticals, ridges and vertical noggings come first. Then T-join
          // beams. Then opening verticals and cripples.
          FillVerticalStudsRidgesAndAdditionalVertical(applyBridging);
          AddTJoin(applyBridging, _frameStartToEndDir);
          AddOpeningVerticals(applyBridging);

          // Sloped headers or sills also become horizontal entries in the non-vertical branch.
          // Flat ones are added only for vertical noggings.
          if (HasOpeningsWithSlopedHeaderSill()) AddOpeningHorizontals();
        }
      }
      catch {
      }
    }

    /// <summary>
    /// True if any opening has a sloped top or bottom, or any opening inside a joined opening does.
    /// Any exception while checking returns false.
    /// </summary>
    private bool HasOpeningsWithSlopedHeaderSill() {
      try {
        Predicate<FrameOpening> isSloped = x =>
          x.OpeningInfo.IsOpeningTopOrBottomSloped(_frame.CommonWallFrameInfo.FrameV);
        return _frame.FrameOpenings.Any(
          x => isSloped(x) || x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin.Any(y => isSloped(y)));
      }
      catch {
      }

      return false;
    }

    /// <summary>
    /// Adds vertical members that belong to openings to Outer.VerticalsAndOpenings. In None mode
    /// these are existing opening segments, cripples and trimmers. Otherwise they are the beams
    /// that replaced deleted frame-end beams. In both modes it also adds virtual king or trimmer
    /// bounds and placement-limit boxes.
    /// </summary>
    private void AddOpeningVerticals(NoggingBridgingMode applyBridging) {
      // In None mode every real opening element acts as a crossing member.
      if (applyBridging == NoggingBridgingMode.None)
      {
        // Item1 is the segment. Item2 and Item3 go into the two string slots of
        // CurveAndVerticalSegment, where other calls here put the opening uid and the joined
        // opening uid.
        var openingSegmentsWithOpeningUids = _frame.GetAllOpeningVerticalSegmentsWithOpeningUid();
        foreach (var openingSegment in openingSegmentsWithOpeningUids)
          if (openingSegment.Item1 != null) {

            var beams = openingSegment.Item1.GetAllBeams(_doc);

            if (_includeAllKingStuds) {
              
              // Each beam becomes its own line segment carrying only that beam and the source
              // segment's TMP_TAG. A segment with three beams gives three entries.
              foreach (var beam in beams) {
                var csvs = new CurveAndVerticalSegment(new VerticalFrameSegment(
                  LocationUtils.GetLocationCurveCurve(beam) as Line, 0, FrameSide.Left) {
                  TMP_TAG = openingSegment.Item1.TMP_TAG,
                  ProfileCurve = { FramingBeamsMngr = { FramingBeams = { new FramingBeam(beam, "") } } }
                }, beam, openingSegment.Item2, openingSegment.Item3);

                csvs.SetSetting("Opening", true);
                Outer.VerticalsAndOpenings.Add(csvs);
              }
            }
            else {
              // A segment without beams is skipped. Otherwise the whole segment is added once.
              if (beams != null && beams.Count > 0) {
                var csvs = new CurveAndVerticalSegment(openingSegment.Item1, null, openingSegment.Item2,
                  openingSegment.Item3);
                csvs.SetSetting("Opening", true);
                Outer.VerticalsAndOpenings.Add(csvs);
              }
            }
          }
      }



      else {
        try {
          // Side segments whose frame-end beams were deleted by another element. That element,
          // when it is a FamilyInstance, is added as an opening vertical in their place.
          foreach (var x in _frame.SideSegments.FindAll(x => !string.IsNullOrWhiteSpace(x.ThisElementUidDeletedThisFrameEndBeams)))
          {
            var fi = CollectorUtils.GetElement(_doc, x.ThisElementUidDeletedThisFrameEndBeams) as FamilyInstance;
            //get instance from uid
            if (fi != null) {
              var csvs = new CurveAndVerticalSegment(new VerticalFrameSegment(
                LocationUtils.GetLocationCurveCurve(fi), 0, FrameSide.Left) {
                ProfileCurve = { FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(fi, "")) }
              }, fi, null, null);

              csvs.SetSetting("Opening", true);
              Outer.VerticalsAndOpenings.Add(csvs);
            }
          }
        }
        catch {
        }


      }
      // AddOpeningVerticalsKingOrTrimmer may switch the mode. The saved value is restored below so
      // that the cripple and trimmer pass tests the caller's mode.
      var applyBridgingOld = applyBridging;
      try {
        // Adds a zero-size allowed box when the limits need openings but the frame has none.
        FixNoOpenings();
        // With joining enabled, per-opening bounds are gathered and merged in one later call
        // instead of being added per opening.
        var isJoinOpeningsEnabled = _noggingInfo.Limits.IsJoinOpeningsEnabled();
        var allVerticalOpeningBounds = new List<VerticalOpeningNoggingBounds>();
        foreach (var fOpening in _frame.FrameOpenings) {
          // The returned mode feeds the next opening. Once one opening switches it to Long, later
          // openings in this loop see Long.
          applyBridging = AddOpeningVerticalsKingOrTrimmer(applyBridging, fOpening, out var verticalBounds);
          if (!isJoinOpeningsEnabled) {
            // Without joining, each opening gets its own protection, allowed or middle boxes, and
            // its left and right bounds are added directly.
            AddBoxesFromOpeningForPlacementLimits(fOpening);
            foreach (var verticalBound in verticalBounds) {
              if (verticalBound?.Left != null) {
                var csvs = new CurveAndVerticalSegment(verticalBound.Left.Item1, null, verticalBound.Left.Item2,
                  verticalBound.Left.Item3);
                csvs.SetSetting("Opening", true);
                Outer.VerticalsAndOpenings.Add(csvs);
              }

              if (verticalBound?.Right != null) {
                var csvs = new CurveAndVerticalSegment(verticalBound.Right.Item1, null, verticalBound.Right.Item2,
                  verticalBound.Right.Item3);
                csvs.SetSetting("Opening", true);
                Outer.VerticalsAndOpenings.Add(csvs);
              }
            }
          }
          else {
            // verticalBounds is created empty inside the callee, so it can be null here only if
            // something else reassigns it.
            if (verticalBounds != null) allVerticalOpeningBounds.AddRange(verticalBounds);
          }
        }

        // Adds the merged bounds and the boxes for openings that act as one span.
        if (isJoinOpeningsEnabled) AddBoxesFromOpeningForPlacementLimitsJoinOpenings(allVerticalOpeningBounds);
      }
      catch {
      }

      // Restores the caller's mode for the decision that follows.
      applyBridging = applyBridgingOld;
      // Only in None mode do cripples and trimmers split noggings. Each category has its own try,
      // so a failure in bottom cripples does not skip top cripples or trimmers.
      if (applyBridging == NoggingBridgingMode.None)
        try {
          foreach (var fOpening in _frame.FrameOpenings) {
            var openingUid = fOpening.OpeningInfo.OpeningUID;
            try {
              // Bottom cripples are tagged TMP_BOTTOM_CRIPPLE_TAG and never treated as diagonal.
              // Members of a joined opening also carry the joined opening's uid.
              fOpening.BottomCrippleStudsManager?.GetAllSegments().ForEach(x => {
                TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                  GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, openingUid, null, false);
              });
              if (fOpening.IsJoinedOpening())
                fOpening.JoinedOpening.GetAllBottomCrippleSegments().ForEach(x => {
                  TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                    GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, openingUid,
                    fOpening.JoinedOpening.OpeningUid, false);
                });
            }
            catch {
            }

            try {
              // Top cripples and the header and sill cripple ridges share TMP_TOP_CRIPPLE_TAG.
              // They pass allowDiagonalCriples so that diagonal cripples can be handled as such.
              fOpening.TopCrippleStudsManager?.GetAllSegments().ForEach(x => {
                TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                  GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, openingUid, null, allowDiagonalCriples);
              });
              fOpening.HeaderFrame.TopCripleRidges?.CrippleRidges.ForEach(x => {
                TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                  GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, openingUid, null, allowDiagonalCriples);
              });
              fOpening.SillFrame.TopCripleRidges?.CrippleRidges.ForEach(x => {
                TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                  GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, openingUid, null, allowDiagonalCriples);
              });

              if (fOpening.IsJoinedOpening())
                fOpening.JoinedOpening.GetAllTopCrippleSegments().ForEach(x => {
                  TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                    GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, openingUid, fOpening.JoinedOpening.OpeningUid,
                    allowDiagonalCriples);
                });
            }
            catch {
            }

            try {
              // Top trimmers are guarded by HasTopTrimmers instead of a null check, so the manager
              // is only read when trimmers exist.
              if (fOpening.HasTopTrimmers())
                fOpening.TopTrimmerStudsManager.GetAllSegments().ForEach(x => {
                  TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                    GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, openingUid, null, false);
                });

              if (fOpening.IsJoinedOpening())
                fOpening.JoinedOpening.GetAllTopTrimmerSegments().ForEach(x => {
                  TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                    GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, openingUid,
                    fOpening.JoinedOpening.OpeningUid, false);
                });
            }
            catch {
            }

            try {
              // Bottom trimmers use the null-conditional call, so a missing manager adds nothing.
              fOpening.BottomTrimmerStudsManager?.GetAllSegments().ForEach(x => {
                TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                  GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, openingUid, null, false);
              });

              if (fOpening.IsJoinedOpening())
                fOpening.JoinedOpening.GetAllBottomTrimmerSegments().ForEach(x => {
                  TotalFrameUtils.AddSeparateSegments(x, Outer.VerticalsAndOpenings, _doc, _frameStartToEndDir,
                    GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, openingUid, fOpening.JoinedOpening.OpeningUid,
                    false);
                });
            }
            catch {
            }
          }
        }
        catch {
        }
    }

    /// <summary>
    /// Computes virtual left and right bounds for one opening, placed on the opening edges, shifted
    /// to trimmer or king centres, stretched by header and sill heights and clipped to the plates.
    /// It may record cripple protection boxes. It returns the bridging mode, which is set to Long
    /// whenever the limits restrict placement or the mode was None.
    /// </summary>
    private NoggingBridgingMode AddOpeningVerticalsKingOrTrimmer(NoggingBridgingMode applyBridging,
      FrameOpening fOpening, out List<VerticalOpeningNoggingBounds> verticalBounds) {
      verticalBounds = new List<VerticalOpeningNoggingBounds>();
      try {
        var applyBridgingOld = applyBridging;
        // Connecting long noggings to inner trimmers or kings needs both the tools setting and
        // Long mode as received by this call.
        var connectToInternalTrimmerOrKingStud = _frame.CommonWallFrameInfo.ToolsSettings
                                                   .ConnectLongNoggingToInternalOpeningElement &&
                                                 applyBridgingOld == NoggingBridgingMode.Long;
        // Joined openings are handled per member opening. The mode comes back unchanged on that
        // path.
        if (fOpening.IsJoinedOpening()) {
          AddOpeningVerticalsKingOrTrimmerJoinedOpening(applyBridging, fOpening, connectToInternalTrimmerOrKingStud,
            out verticalBounds);
          return applyBridging;
        }

        var hasKings = fOpening.HasKingBeams();
        var hasTrimmers = fOpening.HasTrimmers();
        // A triangular opening sets this for the current opening only. It then takes the
        // inner-king path and gets no virtual bounds added to verticalBounds.
        var dontAddVirtualSegment = _dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers ||
                                    fOpening?.OpeningInfo?.ProfileOfOpening?.IsTriangle() == true;
        // Starts equal to dontAddVirtualSegment and is set to true below for None mode with
        // PlaceAnywhere.
        var tryToPlaceVirtualSegmentsOnMostInnerKing = dontAddVirtualSegment;

        // In Long mode existing kings and trimmers are ignored, so the virtual-bound branch below
        // is taken.
        if (applyBridging == NoggingBridgingMode.Long) {
          hasKings = false;
          hasTrimmers = false;
        }

        // Restricted placement also takes the virtual-bound branch and switches to Long. The
        // caller receives that change as the return value.
        if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere) {
          hasKings = false;
          hasTrimmers = false;
          applyBridging = NoggingBridgingMode.Long;
        }
        else {
          // None with PlaceAnywhere: bounds are placed on the innermost king and the mode becomes
          // Long for the offset logic below.
          if (applyBridging == NoggingBridgingMode.None) {
            tryToPlaceVirtualSegmentsOnMostInnerKing = true;
            applyBridging = NoggingBridgingMode.Long;
          }
        }

        // True only when limits restrict placement and neither the flag nor a triangular opening
        // asked for inner-king placement.
        var dontAddSeparateVerticals =
          _noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere &&
          !tryToPlaceVirtualSegmentsOnMostInnerKing;

        if (fOpening.OpeningInfo != null) {
          // The single | evaluates both sides but gives the same result as ||. The branch is
          // skipped only for Short mode with PlaceAnywhere, an opening that has kings or trimmers,
          // and no flag or triangle. Such an opening adds nothing.
          if ((!hasKings && !hasTrimmers) | tryToPlaceVirtualSegmentsOnMostInnerKing) {
            Line leftCurve = fOpening.OpeningInfo.GetLeftLine(_frame.CommonWallFrameInfo.FrameV);
            Line rightCurve = fOpening.OpeningInfo.GetRightLine(_frame.CommonWallFrameInfo.FrameV);
            // Stays 0 unless a trimmer or king width is found. Only the top-trimmer case uses it
            // for geometry.
            var widthOfTrimmersOrKing = 0d;
            var frameBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;
            var addCrippleProtectionBox = false;

            // In Long mode the edge lines are moved outward to the centre of the relevant trimmer
            // or king. In Short mode they stay on the opening edges.
            if (applyBridging == NoggingBridgingMode.Long) {
              var shouldAddKingOrDefaultBeam = true;
              // Example: a most-inside left trimmer 0.15 wide gives leftOffset 0.075, which moves
              // the line from the opening edge to that trimmer's centre.
              if (fOpening.HasTrimmers()) {
                // King offsets are added only when separate verticals are not placed or connection
                // to inner members is off.
                shouldAddKingOrDefaultBeam = dontAddSeparateVerticals || !connectToInternalTrimmerOrKingStud;
                var leftOffsetWidth = fOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Left);
                var rightWidth = fOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Right);
                var leftOffset = leftOffsetWidth / 2d;
                var rightOffset = rightWidth / 2d;
                // Example: GetOffsetWidth gives 0.30. With no left king and an outermost trimmer
                // 0.15 wide, 0.075 is subtracted, so leftOffset is 0.225, the centre of the last
                // trimmer.
                if ((dontAddSeparateVerticals && fOpening.HasKingBeams()) ||
                    !connectToInternalTrimmerOrKingStud) {
                  leftOffset =
                    fOpening.TrimmerStudsManager.GetOffsetWidth(
                      FrameSide.Left); //last trimmer part center offset
                  rightOffset = fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Right);
                  if (!fOpening.HasKingBeams(FrameSide.Left)) {
                    leftOffsetWidth = fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Left);
                    leftOffset -=
                      leftOffsetWidth / 2d; // subtract last trimmer part width to get in center then
                  }

                  if (!fOpening.HasKingBeams(FrameSide.Right)) {
                    rightWidth = fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Right);
                    rightOffset -= rightWidth / 2d; // subtract last trimmer part width
                  }
                }

                // Only the left trimmer width is kept; the right width is not stored in this
                // variable.
                widthOfTrimmersOrKing = leftOffsetWidth;
                // The left line moves against the start-to-end direction and the right line along
                // it, so both move away from the opening.
                leftCurve =
                  LineUtils.MoveLine(leftCurve,
                    _frameStartToEndDir.Negate() * leftOffset); //move to center from outer
                rightCurve = LineUtils.MoveLine(rightCurve, _frameStartToEndDir * rightOffset);

                //push over to allow crossing th topCripple boxes
                if (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                    !_noggingInfo.CrossDiagonalCrippleStuds ||
                    !fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                    !_noggingInfo.CrossVerticalCrippleStuds) {
                  // Lifts only the top end by 50, so the bound reaches past the cripple zone above
                  // the header. Cripples that may not be crossed are then blocked by the box added
                  // below.
                  leftCurve = LineUtils.NewLineBound(
                    leftCurve.GetEndPoint(0),
                    leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                  rightCurve = LineUtils.NewLineBound(
                    rightCurve.GetEndPoint(0),
                    rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                  addCrippleProtectionBox = true;
                }
              }

              // Kings are skipped when trimmers exist, connection to inner members is on and
              // separate verticals are placed.
              if (shouldAddKingOrDefaultBeam)
                if (fOpening.HasKingBeams()) {
                  // Both calls write widthOfTrimmersOrKing, so after the second call it holds the
                  // right side's value. The offsets add to any trimmer shift above.
                  var kingOffset = fOpening.GetKingPassTrough(_doc, FrameSide.Left, out widthOfTrimmersOrKing,
                    connectToInternalTrimmerOrKingStud, _frame);
                  var rightkingOffset = fOpening.GetKingPassTrough(_doc, FrameSide.Right, out widthOfTrimmersOrKing,
                    connectToInternalTrimmerOrKingStud, _frame);
                  // Each line moves further outward by its king's pass-through offset.
                  leftCurve = LineUtils.MoveLine(leftCurve, _frameStartToEndDir.Negate() * kingOffset);
                  rightCurve = LineUtils.MoveLine(rightCurve, _frameStartToEndDir * rightkingOffset);

                  //push over to allow crossing th topCripple boxes
                  if (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                      !_noggingInfo.CrossDiagonalCrippleStuds ||
                      !fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                      !_noggingInfo.CrossVerticalCrippleStuds) {
                    leftCurve = LineUtils.NewLineBound(
                      leftCurve.GetEndPoint(0),
                      leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                    rightCurve = LineUtils.NewLineBound(
                      rightCurve.GetEndPoint(0),
                      rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
                    addCrippleProtectionBox = true;
                  }
                }
                else if (fOpening.HasTopTrimmers())
                  //push over to allow crossing th topCripple boxes
                  if (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                      !_noggingInfo.CrossDiagonalCrippleStuds ||
                      !fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                      !_noggingInfo.CrossVerticalCrippleStuds) {
                    // Top trimmers without kings: both ends of each line move toward the opening
                    // by half the first trimmer dimension, and the start also by the first
                    // spacing. The top is raised by 50.
                    var topTrimmerStudsManager = new CustomTopBottomTrimmerStudManager(
                      fOpening.TopTrimmerStudsManager, fOpening.OpeningSettings.CustomTopTrimmerType, _doc, _frame);
                    widthOfTrimmersOrKing = topTrimmerStudsManager.GetFirstItemDimension(FrameSide.Left);
                    leftCurve = LineUtils.NewLineBound(
                      leftCurve.GetEndPoint(0) +
                      _frameStartToEndDir *
                      (topTrimmerStudsManager.GetFirstItemDimension(FrameSide.Left) / 2d +
                       topTrimmerStudsManager.GetFirstItemSpacing(FrameSide.Left)),
                      leftCurve.GetEndPoint(1) + _frameStartToEndDir * widthOfTrimmersOrKing / 2d +
                      frameBottomToTopDirection * 50);
                    rightCurve = LineUtils.NewLineBound(
                      rightCurve.GetEndPoint(0) + _frameStartToEndDir.Negate() *
                      (topTrimmerStudsManager.GetFirstItemDimension(FrameSide.Right) / 2d +
                       topTrimmerStudsManager.GetFirstItemSpacing(FrameSide.Right)),
                      rightCurve.GetEndPoint(1) + _frameStartToEndDir.Negate() * widthOfTrimmersOrKing / 2d +
                      frameBottomToTopDirection * 50);
                    addCrippleProtectionBox = true;
                  }
            }

            // These wrappers supply the header and sill heights for this opening, including
            // segments it shares with neighbours.
            var sharedSegmentHeaderManager = new SharedSegmentAndHeader(fOpening, _doc, _frame);
            var sharedSegementSillManager = new SharedSegmentAndSill(fOpening, _doc, _frame);

            // Example: a top offset of 0.05 and a header 0.30 high raise the top by 0.35, before
            // any slope conversion.
            var heightToIncreaseOnTop = fOpening.GetTopOffset() +
                                        sharedSegmentHeaderManager.GetHeaderHeight();
            var heightToIncreaseOnBottom = fOpening.GetBottomOffset() +
                                           sharedSegementSillManager.GetSillHeight();

            // A non-null vector means a single sloped header segment. Its height is then
            // re-measured along the frame's bottom-to-top direction.
            var vectorHeader =
              sharedSegmentHeaderManager.Header.GetVectorOfSingleHeaderSegment(_frame.CommonWallFrameInfo.FrameV
                .Normal); //heightToIncreaseOnTopDir

            var vectorSill =
              sharedSegementSillManager.Sill.GetVectorOfSingleSillSegment(_frame.CommonWallFrameInfo.FrameV.Normal);

            if (vectorHeader != null)
              heightToIncreaseOnTop = heightToIncreaseOnTop.ConvertDistanceInSrcVectorToDistanceInDestVector(
                vectorHeader, frameBottomToTopDirection);
            // The sill height is converted toward the downward direction, matching the extension
            // of the start point below.
            if (vectorSill != null)
              heightToIncreaseOnBottom = heightToIncreaseOnBottom.ConvertDistanceInSrcVectorToDistanceInDestVector(
                vectorSill, frameBottomToTopDirection.Negate());

            // End 0 is treated as the bottom and end 1 as the top. The start drops by the bottom
            // height and the end rises by the top height.
            var crvStart1 = leftCurve.GetEndPoint(0);
            var crvEnd1 = leftCurve.GetEndPoint(1);
            crvStart1 = crvStart1 + frameBottomToTopDirection.Negate() * heightToIncreaseOnBottom;
            crvEnd1 = crvEnd1 + frameBottomToTopDirection * heightToIncreaseOnTop;
            var crvStart2 = rightCurve.GetEndPoint(0);
            var crvEnd2 = rightCurve.GetEndPoint(1);
            crvStart2 = crvStart2 + frameBottomToTopDirection.Negate() * heightToIncreaseOnBottom;
            crvEnd2 = crvEnd2 + frameBottomToTopDirection * heightToIncreaseOnTop;

            leftCurve = LineUtils.NewLineBound(crvStart1, crvEnd1);
            rightCurve = LineUtils.NewLineBound(crvStart2, crvEnd2);
            // The same cross-cripple test as above. The box spans the four ends of the stretched
            // bounds, with fixed axes (0,-1,0) and (1,0,0).
            if (fOpening.TopCrippleStudsManager.DiagonalPlacingCripple &&
                !_noggingInfo.CrossDiagonalCrippleStuds ||
                !fOpening.TopCrippleStudsManager.DiagonalPlacingCripple && !_noggingInfo.CrossVerticalCrippleStuds) {
              var box = new OrientedXYZBox(leftCurve.GetEndPoint(0), leftCurve.GetEndPoint(1), rightCurve.GetEndPoint(0),
                rightCurve.GetEndPoint(1),
                new XYZ(0, -1, 0), new XYZ(1, 0, 0), false);
              // Cripple boxes are always recorded here. They are also recorded as opening
              // protection when bounds sit on the innermost king.
              ProtectionBoxesCripples.Add(box);

              if (tryToPlaceVirtualSegmentsOnMostInnerKing) ProtectionBoxesOpenings.Add(box);
            }


            // With restricted placement, both bounds are lengthened 50 at each end so that they
            // surely cross the plate lines before clipping.
            if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere) {
              leftCurve = LineUtils.LengthenLine(leftCurve, 50, 50);
              rightCurve = LineUtils.LengthenLine(rightCurve, 50, 50);
            }

            // Cuts both bounds to the plate lines and reports which ends were cut. Those flags
            // drive the re-extension of the offset copies below.
            var extinfo = TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);


            
         
            // Left and right sides are fixed here; later code tells the bounds apart by these
            // sides and by the tags.
            var vSegLeft = new VerticalFrameSegment(leftCurve, 0, FrameSide.Left);
          
            var vSegRight = new VerticalFrameSegment(rightCurve, 0, FrameSide.Right);
            // A placeholder beam, so the segment counts as carrying beams even when no real
            // elements are assigned below.
            vSegLeft.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());
            vSegRight.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());

            // The clipped curves are pushed further out by the opening's own left and right
            // offsets in the datum plane.
            var leftCurve2 = _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(vSegLeft.ProfileCurve.GetCurve(),
              _frameStartToEndDir.Negate(), fOpening.OpeningInfo.OffsetInfo.LeftOffset) as Line;
            var rightCurve2 = _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(vSegRight.ProfileCurve.GetCurve(),
              _frameStartToEndDir,
              fOpening.OpeningInfo.OffsetInfo.RightOffset) as Line;
            // Pushing can move a clipped end off a sloped plate. Each end that was clipped gets 50
            // back before a second clip, so it meets the plate again.
            if (extinfo.LeftTopExtended || extinfo.LeftBottomExtended)
              leftCurve2 = leftCurve2.LengthenLine(extinfo.LeftBottomExtended ? 50 : 0, extinfo.LeftTopExtended ? 50 : 0);
            if (extinfo.RightTopExtended || extinfo.RightBottomExtended)
              rightCurve2 = rightCurve2.LengthenLine(extinfo.RightBottomExtended ? 50 : 0,
                extinfo.RightTopExtended ? 50 : 0);
            
            TryToLethneTheeseToTopBottom(ref leftCurve2, ref rightCurve2);
            
            vSegLeft.ProfileCurve.SetCurve(leftCurve2);
            vSegRight.ProfileCurve.SetCurve(rightCurve2);
          
            
            
            
           
            // Both tags are set, so the bounds match filters for either kings or trimmers.
            vSegLeft.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
            
            vSegRight.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
            vSegLeft.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
            
            vSegRight.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
            
            // Beam managers and the bounds list are filled only when virtual segments are wanted.
            // Otherwise the computed segments are dropped and only the boxes remain.
            if (!dontAddVirtualSegment) {
              try {
                // Preference order: kings when connection is off or separate verticals are placed,
                // then trimmers, then kings, then top trimmers. The placeholder beam stays when
                // none apply.
                if ((dontAddSeparateVerticals || !connectToInternalTrimmerOrKingStud) && fOpening.HasKingBeams()) {
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    fOpening.KingStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                  vSegRight.ProfileCurve.FramingBeamsMngr =
                    fOpening.KingStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }
                else if (fOpening.HasTrimmers()) {
                  try {
                    // Without connection, the outermost trimmer with beams on each side is used;
                    // with connection, the innermost.
                    if (!connectToInternalTrimmerOrKingStud) {
                      vSegLeft.ProfileCurve.FramingBeamsMngr = fOpening.TrimmerStudsManager.GetLeftSegments()
                        .LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                      vSegRight.ProfileCurve.FramingBeamsMngr = fOpening.TrimmerStudsManager.GetRightSegments()
                        .LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                    }
                    else {
                      vSegLeft.ProfileCurve.FramingBeamsMngr = fOpening.TrimmerStudsManager.GetLeftSegments()
                        .FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                      vSegRight.ProfileCurve.FramingBeamsMngr = fOpening.TrimmerStudsManager.GetRightSegments()
                        .FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                    }
                  }
                  catch {
                  }
                }
                else if (fOpening.HasKingBeams()) {
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    fOpening.KingStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                  vSegRight.ProfileCurve.FramingBeamsMngr =
                    fOpening.KingStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }
                else if (fOpening.HasTopTrimmers()) {
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    fOpening.TopTrimmerStudsManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                  vSegRight.ProfileCurve.FramingBeamsMngr =
                    fOpening.TopTrimmerStudsManager.RightStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }
                // Set only when the assignments above did not throw, because the catch skips it.
                vSegLeft.TMP_TAG3 = "DONT_USE_LC";
                vSegRight.TMP_TAG3 = "DONT_USE_LC";
              }
              catch {
              }

              var fOpeningOpeningUid = fOpening.OpeningInfo.OpeningUID;


              // Single openings get their own uid and a null joined uid.
              verticalBounds.Add(new VerticalOpeningNoggingBounds {
                Left = new Tuple<VerticalFrameSegment, string, string>(vSegLeft, fOpeningOpeningUid, null),
                Right = new Tuple<VerticalFrameSegment, string, string>(vSegRight, fOpeningOpeningUid, null)
              });
            }
          }
        }
      }
      catch {
      }

      // The possibly switched mode goes back to AddOpeningVerticals, which feeds it to the next
      // opening.
      return applyBridging;
    }

    /// <summary>
    /// The joined-opening version: for each member opening, left and right bounds are computed from
    /// that opening's own trimmer and king managers and from the shared header and sill segments.
    /// The bounds carry both the member uid and the joined opening uid.
    /// </summary>
    private void AddOpeningVerticalsKingOrTrimmerJoinedOpening(NoggingBridgingMode applyBridging,
      FrameOpening frameOpening, bool connectToInternalTrimmerOrKingStud,
      out List<VerticalOpeningNoggingBounds> verticalBounds) {
      verticalBounds = new List<VerticalOpeningNoggingBounds>();
      try {
        // Unlike the single-opening path, the mode is neither read for Long nor changed here.
        // Triangle openings are not checked.
        var tryToPlaceVirtualSegmentsOnMostInnerKing = _dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers;
        if (applyBridging == NoggingBridgingMode.None &&
            _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.PlaceAnywhere)
          tryToPlaceVirtualSegmentsOnMostInnerKing = true;
        var dontAddSeparateVerticals =
          _noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere &&
          !tryToPlaceVirtualSegmentsOnMostInnerKing;

        var joinedOpening = frameOpening.JoinedOpening;

        // Cripple boxes for the whole joined opening are added once, before the per-opening loop.
        AddDiagonalProtectionBoxes(joinedOpening, tryToPlaceVirtualSegmentsOnMostInnerKing);

        for (var i = 0; i < joinedOpening.OpeningsInJoin.Count; i++) {
          var fOpening = joinedOpening.OpeningsInJoin[i];

          if (fOpening.OpeningInfo != null) {
            var openingUid = fOpening.OpeningInfo.OpeningUID;

            // Builds the side managers for member i and calls AddMiddleProtectionBox for middle
            // trimmers it meets.
            var
              manager = joinedOpening
                .GetLeftRightTrimmersOrKingsOfSingleOpening(i, AddMiddleProtectionBox, _doc, _frame);
            Line leftCurve = manager.LeftTrimmerManager.LeftStuds.Segments.First().ProfileCurve.GetLine();
            Line rightCurve = manager.RightTrimmerManager.LeftStuds.Segments.First().ProfileCurve.GetLine();
            // The member's edge lines are the base that the left and right helpers shift outward.
            leftCurve = fOpening.OpeningInfo.GetLeftLine(_frame.CommonWallFrameInfo.FrameV);
            rightCurve = fOpening.OpeningInfo.GetRightLine(_frame.CommonWallFrameInfo.FrameV);
            var frameBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;


            //LEFT
            if (manager.LeftMainTrimmerStudsManager != null)
              AddOpeningVerticalsLeft(manager.LeftMainTrimmerStudsManager,
                manager.LeftKingManager,
                dontAddSeparateVerticals, connectToInternalTrimmerOrKingStud,
                frameBottomToTopDirection, ref leftCurve, fOpening.TopCrippleStudsManager);
            else
              AddOpeningVerticalsLeft(manager.LeftTrimmerManager, manager.LeftKingManager, dontAddSeparateVerticals,
                connectToInternalTrimmerOrKingStud,
                frameBottomToTopDirection, ref leftCurve, fOpening.TopCrippleStudsManager);

            //RIGHT
            if (manager.RightMainTrimmerStudsManager != null)
              AddOpeningVerticalsRight(manager.RightMainTrimmerStudsManager,
                manager.RightKingManager,
                dontAddSeparateVerticals, connectToInternalTrimmerOrKingStud,
                frameBottomToTopDirection, ref rightCurve, fOpening.TopCrippleStudsManager);
            else
              AddOpeningVerticalsRight(manager.RightTrimmerManager, manager.RightKingManager,
                dontAddSeparateVerticals, connectToInternalTrimmerOrKingStud,
                frameBottomToTopDirection, ref rightCurve, fOpening.TopCrippleStudsManager);

            // Endpoints taken after the helper shifts, before the height extension.
            var crvStart1 = leftCurve.GetEndPoint(0);
            var crvEnd1 = leftCurve.GetEndPoint(1);
            var crvStart2 = rightCurve.GetEndPoint(0);
            var crvEnd2 = rightCurve.GetEndPoint(1);

            // The first shared sill and header segment that lists this opening gives the left
            // side's heights. First throws when none exist, and the outer catch then ends the
            // whole joined opening.
            var sharedSegementSillManager = joinedOpening.SillPool.SharedSegments.FindAll(x =>
              x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).First();
            var sharedSegmentHeaderManager = joinedOpening.HeaderPool.SharedSegments.FindAll(x =>
              x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).First();
            var heightToIncreaseOnBottom = fOpening.GetBottomOffset() +
                                           sharedSegementSillManager.GetSillHeight();
            var heightToIncreaseOnTop = fOpening.GetTopOffset() +
                                        sharedSegmentHeaderManager.GetHeaderHeight();

            var vectorHeader =
              sharedSegmentHeaderManager.Header.GetVectorOfSingleHeaderSegment(_frame.CommonWallFrameInfo.FrameV
                .Normal); //heightToIncreaseOnTopDir

            var vectorSill =
              sharedSegementSillManager.Sill.GetVectorOfSingleSillSegment(_frame.CommonWallFrameInfo.FrameV.Normal);

            if (vectorHeader != null)
              heightToIncreaseOnTop = heightToIncreaseOnTop.ConvertDistanceInSrcVectorToDistanceInDestVector(
                vectorHeader, frameBottomToTopDirection);
            if (vectorSill != null)
              heightToIncreaseOnBottom = heightToIncreaseOnBottom.ConvertDistanceInSrcVectorToDistanceInDestVector(
                vectorSill, frameBottomToTopDirection.Negate());

            crvStart1 = crvStart1 + frameBottomToTopDirection.Negate() * heightToIncreaseOnBottom;
            crvEnd1 = crvEnd1 + frameBottomToTopDirection * heightToIncreaseOnTop;

            // The last matching shared segment gives the right side's heights, so a sloped shared
            // header can stretch the two sides differently.
            var lastSharedSegmentSillManager = joinedOpening.SillPool.SharedSegments.FindAll(x =>
              x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).Last();
            var lastSharedSegmentHeaderManager = joinedOpening.HeaderPool.SharedSegments.FindAll(x =>
              x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid)).Last();
            var rightHeightToIncreaseOnBottom = fOpening.GetBottomOffset() +
                                                lastSharedSegmentSillManager.GetSillHeight();
            var rightHeightToIncreaseOnTop = fOpening.GetTopOffset() +
                                             lastSharedSegmentHeaderManager.GetHeaderHeight();

            var rightVectorHeader =
              lastSharedSegmentHeaderManager.Header.GetVectorOfSingleHeaderSegment(_frame.CommonWallFrameInfo.FrameV
                .Normal);

            var rightVectorSill =
              lastSharedSegmentSillManager.Sill.GetVectorOfSingleSillSegment(_frame.CommonWallFrameInfo.FrameV.Normal);

            if (rightVectorHeader != null)
              rightHeightToIncreaseOnTop = rightHeightToIncreaseOnTop.ConvertDistanceInSrcVectorToDistanceInDestVector(
                rightVectorHeader, frameBottomToTopDirection);
            if (rightVectorSill != null)
              rightHeightToIncreaseOnBottom = rightHeightToIncreaseOnBottom.ConvertDistanceInSrcVectorToDistanceInDestVector(
                rightVectorSill, frameBottomToTopDirection.Negate());

            // Right side: start lowered by the right sill height, end raised by the right header
            // height.
            var crvStart22 = crvStart2 + frameBottomToTopDirection.Negate() * rightHeightToIncreaseOnBottom;
            crvEnd2 = crvEnd2 + frameBottomToTopDirection * rightHeightToIncreaseOnTop;

            leftCurve = LineUtils.NewLineBound(crvStart1, crvEnd1);
            rightCurve = LineUtils.NewLineBound(crvStart22, crvEnd2);


            // Under restricted placement only sides with a king manager are lengthened. The
            // single-opening path lengthens both sides.
            if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere) {
              if (manager.LeftKingManager != null) leftCurve = LineUtils.LengthenLine(leftCurve, 50, 50);
              if (manager.RightKingManager != null) rightCurve = LineUtils.LengthenLine(rightCurve, 50, 50);
            }


            // Same clip, push, re-extend and re-clip sequence as for single openings, so bounds
            // end on the plates after the opening offsets are applied.
            var extinfo = TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);
            var vSegLeft = new VerticalFrameSegment(leftCurve, 0, FrameSide.Left);
            var vSegRight = new VerticalFrameSegment(rightCurve, 0, FrameSide.Right);
            vSegLeft.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());
            vSegRight.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());

            var leftCurve2 = _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(vSegLeft.ProfileCurve.GetCurve(),
              _frameStartToEndDir.Negate(), fOpening.OpeningInfo.OffsetInfo.LeftOffset) as Line;
            var rightCurve2 = _frameManager.DatumPlane.GetCurvePushedAlongsideCurve(vSegRight.ProfileCurve.GetCurve(),
              _frameStartToEndDir,
              fOpening.OpeningInfo.OffsetInfo.RightOffset) as Line;
            if (extinfo.LeftTopExtended || extinfo.LeftBottomExtended)
              leftCurve2 = leftCurve2.LengthenLine(extinfo.LeftBottomExtended ? 50 : 0, extinfo.LeftTopExtended ? 50 : 0);
            if (extinfo.RightTopExtended || extinfo.RightBottomExtended)
              rightCurve2 = rightCurve2.LengthenLine(extinfo.RightBottomExtended ? 50 : 0,
                extinfo.RightTopExtended ? 50 : 0);

            TryToLethneTheeseToTopBottom(ref leftCurve2, ref rightCurve2);
         
            vSegLeft.ProfileCurve.SetCurve(leftCurve2);
            vSegRight.ProfileCurve.SetCurve(rightCurve2);





            vSegLeft.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
            vSegRight.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG;
            vSegLeft.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
            vSegRight.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG;
            // Only the flag is checked here, not the triangle test of the single-opening path.
            if (!_dontAddVirtualSegmentWhenOpeningHasNoKingOrTrimmers) {
              try {
                // Left preference: king when connection is off or separate verticals are placed,
                // then trimmers (outermost without connection, innermost with it), then king.
                if ((dontAddSeparateVerticals || !connectToInternalTrimmerOrKingStud) &&
                    manager.LeftKingManager != null && manager.LeftKingManager.HasCount()) {
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    manager.LeftKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }
                else if (manager.LeftTrimmerManager.HasTrimmers()) {
                  if (!connectToInternalTrimmerOrKingStud)
                    vSegLeft.ProfileCurve.FramingBeamsMngr = manager.LeftTrimmerManager.GetLeftSegments()
                      .LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                  else
                    vSegLeft.ProfileCurve.FramingBeamsMngr = manager.LeftTrimmerManager.GetLeftSegments()
                      .FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                }
                else if (manager.LeftKingManager != null && manager.LeftKingManager.HasCount()) {
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    manager.LeftKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }

                // Right side uses the same preference order, reading from the right managers'
                // LeftStuds and GetLeftSegments collections.
                if ((dontAddSeparateVerticals || !connectToInternalTrimmerOrKingStud) &&
                    manager.RightKingManager != null && manager.RightKingManager.HasCount()) {
                  vSegRight.ProfileCurve.FramingBeamsMngr =
                    manager.RightKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }
                else if (manager.RightTrimmerManager.HasTrimmers()) {
                  try {
                    if (!connectToInternalTrimmerOrKingStud)
                      vSegRight.ProfileCurve.FramingBeamsMngr = manager.RightTrimmerManager.GetLeftSegments()
                        .LastOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                    else
                      vSegRight.ProfileCurve.FramingBeamsMngr = manager.RightTrimmerManager.GetLeftSegments()
                        .FirstOrDefault(x => VerticalFrameSegment.HasFramingBeams(x)).ProfileCurve.FramingBeamsMngr;
                  }
                  catch {
                  }
                }
                else if (manager.RightKingManager != null && manager.RightKingManager.HasCount()) {
                  vSegRight.ProfileCurve.FramingBeamsMngr =
                    manager.RightKingManager.KingStudManager.LeftStuds.Segments[0].ProfileCurve.FramingBeamsMngr;
                }

                vSegLeft.TMP_TAG3 = "DONT_USE_LC";
                vSegRight.TMP_TAG3 = "DONT_USE_LC";
              }
              catch {
              }

              // Each member opening adds one bound pair tagged with its own uid and the joined
              // opening's uid.
              verticalBounds.Add(new VerticalOpeningNoggingBounds {
                Left = new Tuple<VerticalFrameSegment, string, string>(vSegLeft, openingUid,
                  joinedOpening.OpeningUid),
                Right = new Tuple<VerticalFrameSegment, string, string>(vSegRight, openingUid,
                  joinedOpening.OpeningUid)
              });
            }
          }
        }
      }
      catch {
      }
    }

    /// <summary>
    /// For each top cripple manager of a joined opening whose cripples may not be crossed, adds a
    /// flat box along the wall at the cripple row. Boxes always go to cripple protection, and to
    /// opening protection when the flag is set.
    /// </summary>
    private void AddDiagonalProtectionBoxes(JoinedFrameOpening joinedOpening, bool addOnlyDiagonalProtectionBox) {
      try {
        foreach (var manager in joinedOpening.TopCrippleManagers)
          if (manager.DiagonalPlacingCripple && !_noggingInfo.CrossDiagonalCrippleStuds ||
              !manager.DiagonalPlacingCripple && !_noggingInfo.CrossVerticalCrippleStuds) {
            // FirstOrDefault on an empty manager gives null, and the exception ends the loop
            // through the catch.
            var line = manager.GetAllSegments().FirstOrDefault().ProfileCurve.GetLine();
            var start = line.GetEndPoint(0);
            // Example: a manager Length of 2.4 gives a box 2.4 long from the first cripple's
            // start, rising 50 along bottom-to-top.
            var end = start + _frameStartToEndDir * manager.Length;

            var box = new OrientedXYZBox(start, end, start + _frameBottomToTopDirection * 50,
              end + _frameBottomToTopDirection * 50, new XYZ(0, -1, 0), new XYZ(1, 0, 0), false);
            ProtectionBoxesCripples.Add(box);

            if (addOnlyDiagonalProtectionBox) ProtectionBoxesOpenings.Add(box);
          }
      }
      catch {
      }
    }

    /// <summary>
    /// Callback for GetLeftRightTrimmersOrKingsOfSingleOpening. When the gap between two joined
    /// openings has middle trimmers, it records a box that widens their line by a gap width to each
    /// side.
    /// </summary>
    private void AddMiddleProtectionBox(InBetweenTrimmers inBetweenTrimmers, JoinedFrameOpening jOpening) {
      try {
        if (inBetweenTrimmers.Middle.HasTrimmers()) {
          var line = inBetweenTrimmers.Middle.LeftStuds.Segments
              .First().ProfileCurve.GetLine();
          // Defaults to the middle trimmers' left width. A matching InBetween by uid replaces it
          // with that gap's width.
          var width = inBetweenTrimmers.Middle.GetWidthLeft();

          try {
            var item = jOpening.InBetweens.InBetweens
              .Find(x => x.Uid == inBetweenTrimmers.Uid);
            if (item != null)
              width = item.InBetween.GapWidth;
          }
          catch {
          }

          // Example: a width of 0.2 moves the start 0.2 toward the frame start and the end 0.2
          // toward the frame end.
          var start = line.GetEndPoint(0) + _frameStartToEndDir.Negate() * width;
          var end = line.GetEndPoint(1) + _frameStartToEndDir * width;

          // Corners repeat start and end, so the box is flat across its height. Only the
          // opening-protection list receives it, tagged with a fixed UID string.
          var box = new OrientedXYZBox(start, end, start, end,
            new XYZ(0, -1, 0), new XYZ(1, 0, 0), false);
          box.OpeningUID = "--JoinedOpeningMiddleProtecttionBox--";
          ProtectionBoxesOpenings.Add(box);
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Shifts one left joined-opening bound outward to the trimmer centre and then by the king
    /// pass-through, lifting the top 50 where cripples may not be crossed. The returned width is
    /// not read by the caller; the result comes through the ref line.
    /// </summary>
    private double AddOpeningVerticalsLeft(MainTrimmerStudManager leftTrimmerManager,
      CustomJoinKingStudManager leftKingManager, bool dontAddSeprateVerticals, bool connectToInternalTrimmerOrKingStud,
      XYZ frameBottomToTopDirection, ref Line leftCurve, CrippleStudManager topCrippleStudsManager) {
      var widthOfTrimmersOrKing = 0d;
      var addKingStudBeam = true;
      //TRIMMER
      if (leftTrimmerManager.HasTrimmers()) {
        // With trimmers, the king shift is added only when separate verticals are placed or
        // connection to inner members is off.
        addKingStudBeam = dontAddSeprateVerticals || !connectToInternalTrimmerOrKingStud;
        widthOfTrimmersOrKing = leftTrimmerManager.GetFirstItemDimension(FrameSide.Left);
        // Example: a first trimmer 0.15 wide puts the bound 0.075 outside the opening edge, at
        // that trimmer's centre.
        var offset = widthOfTrimmersOrKing / 2d;
        if ((dontAddSeprateVerticals &&
             leftKingManager != null &&
             leftKingManager.HasCount()) || !connectToInternalTrimmerOrKingStud) {
          // Without connection, or with separate verticals and a king, the manager's offset width
          // is used. With no king, half the last trimmer is subtracted to land on its centre.
          offset = leftTrimmerManager.GetOffsetWidth(FrameSide.Left);
          if (leftKingManager == null || !leftKingManager.HasCount()) {
            widthOfTrimmersOrKing = leftTrimmerManager.GetLastItemDimension(FrameSide.Left);
            offset -= widthOfTrimmersOrKing / 2d;
          }
        }

        //push over
        leftCurve =
          LineUtils.NewLineBound(
            leftCurve.GetEndPoint(0) + _frameStartToEndDir.Negate() * offset,
            leftCurve.GetEndPoint(1) + _frameStartToEndDir.Negate() * offset);
        //push over to allow crossing th topCripple boxes
        if (topCrippleStudsManager.DiagonalPlacingCripple &&
            !_noggingInfo.CrossDiagonalCrippleStuds ||
            !topCrippleStudsManager.DiagonalPlacingCripple &&
            !_noggingInfo.CrossVerticalCrippleStuds) {
          leftCurve = LineUtils.NewLineBound(
            leftCurve.GetEndPoint(0),
            leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
        }
      }

      //KING  && BEST INSIDE KING
      if (addKingStudBeam)
        if (leftKingManager != null && leftKingManager.HasCount()) {
          // The king offset is added to any trimmer shift above, again outward, which is the
          // negative start-to-end direction on the left.
          var width = FrameOpening.GetKingPassTrough(leftKingManager, FrameSide.Left, _doc,
            out widthOfTrimmersOrKing, connectToInternalTrimmerOrKingStud);

          //push over
          leftCurve =
            LineUtils.NewLineBound(
              leftCurve.GetEndPoint(0) + _frameStartToEndDir.Negate() * width,
              leftCurve.GetEndPoint(1) + _frameStartToEndDir.Negate() * width);
          //push over to allow crossing th topCripple boxes
          if (topCrippleStudsManager.DiagonalPlacingCripple &&
              !_noggingInfo.CrossDiagonalCrippleStuds ||
              !topCrippleStudsManager.DiagonalPlacingCripple &&
              !_noggingInfo.CrossVerticalCrippleStuds) {
            leftCurve = LineUtils.NewLineBound(
              leftCurve.GetEndPoint(0),
              leftCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
          }
        }

      return widthOfTrimmersOrKing;
    }

    /// <summary>
    /// Mirror of AddOpeningVerticalsLeft for the right bound: every shift runs along the positive
    /// start-to-end direction.
    /// </summary>
    private double AddOpeningVerticalsRight(MainTrimmerStudManager rightTrimmerManager,
      CustomJoinKingStudManager rightKingManager, bool dontAddSeprateVerticals,
      bool connectToInternalTrimmerOrKingStud,
      XYZ frameBottomToTopDirection, ref Line rightCurve, CrippleStudManager topCrippleStudsManager) {
      var widthOfTrimmersOrKing = 0d;
      var addKingStudBeam = true;
      //TRIMMER
      if (rightTrimmerManager.HasTrimmers()) {
        addKingStudBeam = dontAddSeprateVerticals || !connectToInternalTrimmerOrKingStud;
        widthOfTrimmersOrKing = rightTrimmerManager.GetFirstItemDimension(FrameSide.Right);
        var offset = widthOfTrimmersOrKing / 2d;
        if ((dontAddSeprateVerticals &&
             rightKingManager != null &&
             rightKingManager.HasCount()) || !connectToInternalTrimmerOrKingStud) {
          offset = rightTrimmerManager.GetOffsetWidth(FrameSide.Right);
          if (rightKingManager == null || !rightKingManager.HasCount()) {
            widthOfTrimmersOrKing = rightTrimmerManager.GetLastItemDimension(FrameSide.Right);
            offset -= widthOfTrimmersOrKing / 2d;
          }
        }

        //push over
        rightCurve =
          LineUtils.NewLineBound(
            rightCurve.GetEndPoint(0) + _frameStartToEndDir * offset,
            rightCurve.GetEndPoint(1) + _frameStartToEndDir * offset);

        //push over to allow crossing th topCripple boxes
        if (topCrippleStudsManager.DiagonalPlacingCripple &&
            !_noggingInfo.CrossDiagonalCrippleStuds ||
            !topCrippleStudsManager.DiagonalPlacingCripple &&
            !_noggingInfo.CrossVerticalCrippleStuds) {
          rightCurve = LineUtils.NewLineBound(
            rightCurve.GetEndPoint(0),
            rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
        }
      }

      //KING  && BEST INSIDE KING
      if (addKingStudBeam)
        if (rightKingManager != null && rightKingManager.HasCount()) {
          var width = FrameOpening.GetKingPassTrough(rightKingManager, FrameSide.Right, _doc,
            out widthOfTrimmersOrKing, connectToInternalTrimmerOrKingStud);

          //push over
          rightCurve =
            LineUtils.NewLineBound(
              rightCurve.GetEndPoint(0) + _frameStartToEndDir * width,
              rightCurve.GetEndPoint(1) + _frameStartToEndDir * width);

          //push over to allow crossing th topCripple boxes
          if (topCrippleStudsManager.DiagonalPlacingCripple &&
              !_noggingInfo.CrossDiagonalCrippleStuds ||
              !topCrippleStudsManager.DiagonalPlacingCripple &&
              !_noggingInfo.CrossVerticalCrippleStuds) {
            rightCurve = LineUtils.NewLineBound(
              rightCurve.GetEndPoint(0),
              rightCurve.GetEndPoint(1) + frameBottomToTopDirection * 50);
          }
        }

      return widthOfTrimmersOrKing;
    }

    /// <summary>
    /// Adds T-join members as vertical entries. This happens only in Short mode or when the T-join
    /// has a layer gap; in other cases nothing is added.
    /// </summary>
    private void AddTJoin(NoggingBridgingMode applyBridging, XYZ startToEndDir) {
      if (_frame.TJoinsManger?.TJoins != null)
        foreach (var tJoin in _frame.TJoinsManger.TJoins)
          if (tJoin?.CenterSegment != null) {
            // Decides whether the T-join is modelled at all.
            var createSeparateVariable =
              applyBridging == NoggingBridgingMode.Short || tJoin.LayerGap != null;

            // Decides whether each beam gets its own manager or shares the centre segment's.
            var createSeparate =
              ADD_SEPARATE_T_BEAMS || tJoin.LayerGap != null;

            if (createSeparateVariable) {
              var filtered = tJoin.CenterSegment.GetAllBeams(_doc);

              // A layer gap with no beams is modelled as two beamless vertical lines, one on each
              // face of the gap.
              if (filtered.Count == 0 && tJoin.LayerGap != null) {
                var origin = tJoin.LayerGap.SplitPlane.FramePlane.Origin;


                //pluse
                var plane = origin + tJoin.LayerGap.SplitPlane.FramePlane.Normal *
                  tJoin.LayerGap.SplitOffset / 2;
                //min
                var plane2 = origin + tJoin.LayerGap.SplitPlane.FramePlane.Normal.Negate() *
                  tJoin.LayerGap.SplitOffset / 2;

                // Each line runs 50 below to 50 above the offset point, so it reaches past plates
                // near that point.
                var line = LineUtils.NewLineBound(
                  plane + _frameBottomToTopDirection.Negate() * 50,
                  plane + _frameBottomToTopDirection * 50);
                var line2 = LineUtils.NewLineBound(
                  plane2 + _frameBottomToTopDirection.Negate() * 50,
                  plane2 + _frameBottomToTopDirection * 50);

                // Sides Left and Right mark the two faces. Both carry the T-join tag and no beams.
                var vSegLeft = new VerticalFrameSegment(line, side: FrameSide.Left)
              { TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG };
                var vSegRight = new VerticalFrameSegment(line2, side: FrameSide.Right)
              {
                  TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG
              };
                Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, null, null, null));
                Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegRight, null, null, null));
              }
              else {
                // Only beams facing along or against the wall direction are added. Beams facing
                // other ways are skipped.
                foreach (var famInstance in filtered)
                  if (famInstance != null)
                    if (famInstance.FacingOrientation.IsAlmostEqualTo(startToEndDir) ||
                        famInstance.FacingOrientation.IsAlmostEqualTo(startToEndDir.Negate())) {
                      var vSegLeft =
                        new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0, FrameSide.Left);
                      vSegLeft.TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG;
                      if (createSeparate)
                        vSegLeft.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(
                          new FramingBeam(famInstance, ""));
                      else
                        vSegLeft.ProfileCurve.FramingBeamsMngr = tJoin.CenterSegment.ProfileCurve.FramingBeamsMngr;
                      Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, null, null, null));
                    }
              }
            }
          }
    }

    /// <summary>
    /// Adds a gap box to opening protection for each T-join with a layer gap. Used in the
    /// vertical-nogging branch instead of AddTJoin.
    /// </summary>
    private void AddTJoinProtectionBoxes() {
      try {
        if (_frame.TJoinsManger != null && _frame.TJoinsManger.TJoins != null) {
          var normal = _frameManager.FrameHost.Fv.Normal;

          foreach (var tJoin in _frame.TJoinsManger.TJoins.FindAll(x => x.LayerGap != null))
            ProtectionBoxesOpenings.Add(SplitPlateUtilities.GetGapBox(normal, _frameStartToEndDir,
              tJoin.LayerGap));
        }
      }
      catch {
      }
    }

    /// <summary>
    /// In None mode, collects every vertical member that can split noggings. Each group has its own
    /// try, so a failure in one group does not stop the later ones.
    /// </summary>
    private void FillVerticalStudsRidgesAndAdditionalVertical(NoggingBridgingMode applyBridging) {
      if (applyBridging == NoggingBridgingMode.None) {
        try {
          // Studs without beams are skipped. Those kept are tagged VerticalStud.
          var filteredStudSegments = _frame.GetStudSegments();
          foreach (var stud in filteredStudSegments) {
            var filtered = stud.GetAllBeams(_doc);


            if (filtered != null && filtered.Count > 0) {
              stud.TMP_TAG2 = StudType.VerticalStud + "";
              Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(stud, null, null, null));
            }
          }
        }
        catch {
        }

        try {
          if (_frame.AdditionalElementsManager?.Vertical != null)
            foreach (var createdAdditionalElement in _frame.AdditionalElementsManager.Vertical) {
              var filtered = createdAdditionalElement.CreatedSegment.GetAllBeams(_doc);

              // The binder pairs each beam index with a custom join item. Items marked Rotate90
              // are skipped, which leaves only the upright ones.
              foreach (var keyValuePair in
                CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(filtered,
                  createdAdditionalElement.Settings.Block)) {
                var nogBeams = keyValuePair.Value;
                if (nogBeams.Rotate90) continue;
                try {
                  var famInstance = filtered[keyValuePair.Key];
                  var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0,
                    FrameSide.Left);
                  // All beams of one additional element share that element's segment manager.
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    createdAdditionalElement.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                  Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, famInstance, null,
                    null));
                }
                catch {
                }
              }
            }
        }
        catch {
        }

        try {
          // External free frame elements are included only for the stud types listed here. Each
          // gets its own manager with just its beam.
          var filtered =
            _frame.ExternalAdditionalFrameElements.GetAllBeams(_doc, new List<StudType> {
              StudType.VerticalStud,
              StudType.VerAdditionalElementStud,
              StudType.AdditionalVerticalBlock, StudType.WallEndStud, StudType.AddedExternalFreeFrameElement
            });
          foreach (var fi in filtered)
            try {
              var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(fi), 0, FrameSide.Left);
              vSegLeft.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(fi, ""));
              Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, fi, null, null));
            }
            catch {
            }
        }
        catch {
        }

        try {
          if (_frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
            foreach (var createdAdditionalElement in _frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager
                       ?
                       .Blocks) {
              var filtered = createdAdditionalElement.CreatedSegment.GetAllBeams(_doc);
              foreach (var keyValuePair in
                CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(filtered,
                  createdAdditionalElement.Settings.Block)) {
                var nogBeams = keyValuePair.Value;
                if (nogBeams.Rotate90) continue;
                try {
                  var famInstance = filtered[keyValuePair.Key];
                  var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0,
                    FrameSide.Left);
                  // The binder key indexes both the beam list and the segment's FramingBeams list,
                  // so each block entry gets only its own beam.
                  vSegLeft.ProfileCurve.FramingBeamsMngr =
                    new FramingBeamsManager(createdAdditionalElement
                      .CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[keyValuePair.Key]);
                  Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, famInstance, null,
                    null));
                }
                catch {
                }
              }
            }
        }
        catch {
        }

        try {
          // Support studs need both the AddSupportStuds switch and AdditionalSupportFilter. The
          // filter accepts all unless the constructor got a predicate.
          if (AddSupportStuds)
            if (_frame.AdditionalElementsManager?.VerticalSupportStuds != null)
              foreach (var createdAdditionalElement in _frame.AdditionalElementsManager.VerticalSupportStuds)
                if (AdditionalSupportFilter(createdAdditionalElement)) {
                  var filtered = createdAdditionalElement.CreatedSegment.GetAllBeams(_doc);

                  foreach (var keyValuePair in
                    CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(filtered,
                      createdAdditionalElement.Settings.Block)) {
                    var nogBeams = keyValuePair.Value;
                    if (nogBeams.Rotate90) continue;
                    try {
                      var famInstance = filtered[keyValuePair.Key];
                      var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0,
                        FrameSide.Left);
                      vSegLeft.ProfileCurve.FramingBeamsMngr =
                        createdAdditionalElement.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                      Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, famInstance, null,
                        null));
                    }
                    catch {
                    }
                  }
                }
        }
        catch {
        }


        // Ridges at top and bottom profile nodes are added when they have beams and are tagged
        // RidgeStud. The nodes may come from the fallback in FillTopBottomAndSide.
        if (_frame.TopProfileNodes != null && _frame.TopProfileNodes.Count > 0)
          foreach (var node in _frame.TopProfileNodes)
            if (node.Ridge != null) {
              var filtered = node.Ridge.GetAllBeams(_doc);
              if (filtered != null && filtered.Count > 0) {
                node.Ridge.TMP_TAG2 = StudType.RidgeStud + "";
                Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(node.Ridge, null, null, null));
              }
            }

        if (_frame.BottomProfileNodes != null && _frame.BottomProfileNodes.Count > 0)
          foreach (var node in _frame.BottomProfileNodes)
            if (node.Ridge != null) {
              var filtered = node.Ridge.GetAllBeams(_doc);
              if (filtered != null && filtered.Count > 0) {
                node.Ridge.TMP_TAG2 = StudType.RidgeStud + "";
                Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(node.Ridge, null, null, null));
              }
            }

        try {
          foreach (var noggingsManager in _frame.VerticalNoggingManagers.Managers)
            try {
              // Vertical noggings that are split by other elements are not treated as splitters
              // themselves.
              if (!noggingsManager.Settings.Settings.OtherElementsSplitsThisNogging) {
                var filteredSegments = noggingsManager.GetAllSegments();
                foreach (var horSegment in filteredSegments) {
                  var filtered = horSegment.GetAllBeams(_doc);

                  foreach (var famInstance in filtered) {
                    var vSegLeft =
                      new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0, FrameSide.Left);
                    vSegLeft.ProfileCurve.FramingBeamsMngr = horSegment.ProfileCurve.FramingBeamsMngr;
                    Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, famInstance, null, null));
                  }
                }
              }
            }
            catch {
            }
        }
        catch {
        }
      }
    }

    /// <summary>
    /// Sets Outer's plate and side lists and their combined list, and tags each segment TOP, BOTTOM
    /// or SIDE. When the frame has no plate segments, it falls back to the framing manager's needed
    /// profile models.
    /// </summary>
    private void FillTopBottomAndSide(WallFramingManager wallFramingMngr, BottomProfileUpdater bottomProfileUpdater,
      TopProfileUpdater topProfileUpdater) {
      Outer.BottomProfile = _frame.GetBottomPlateSegments(false);
      Outer.TopProfile = _frame.GetTopPlateSegments( );

      // Side segments join the model only for non-vertical noggings. Vertical nogging studs get an
      // empty side list.
      if (_noggingInfo.StudsType != StudType.VerticalNoggingStud) {
        Outer.SideProfile = _frame.SideSegments;
        try {
          Outer.SideProfile.ForEach(x => {
            x.TMP_TAG = "SIDE";
          });
        }
        catch {
        }
      }
      else {
        Outer.SideProfile = new List<EndFrameSegment>();
      }

      // Empty bottom plates: both segment groups of the needed bottom model are added, its nodes
      // are written to the frame, and inner and frame-end offsets are applied.
      if (Outer.BottomProfile == null || Outer.BottomProfile.Count <= 0)
        try {
          if (wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup != null &&
              wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup.Segments != null)
            Outer.BottomProfile.AddRange(wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup.Segments);
          if (wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup != null &&
              wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup.Segments != null)
            Outer.BottomProfile.AddRange(wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup.Segments);

          _frame.BottomProfileNodes = wallFramingMngr.NeededBottomProfileModel.ProfileNodes;
          var startEndDir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
          // The bottom model uses the frame's start-to-end direction. The top model below uses the
          // datum plane's left-to-right direction.
          BottomProfileModelUtils.UpdateTopBottomInnerOffset(
            wallFramingMngr.NeededBottomProfileModel, wallFramingMngr, startEndDir);


          bottomProfileUpdater.ApplyFrameEndsOffset(_frame,
            wallFramingMngr.NeededBottomProfileModel.LeftSegmentGroup,
            wallFramingMngr.NeededBottomProfileModel.RightSegmentGroup);
        }
        catch {
        }

      // Same fallback for the top plates.
      if (Outer.TopProfile == null || Outer.TopProfile.Count <= 0)
        try {
          if (wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup != null &&
              wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments != null)
            Outer.TopProfile.AddRange(wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup.Segments);
          if (wallFramingMngr.NeededTopProfileModel.RightSegmentGroup != null &&
              wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments != null)
            Outer.TopProfile.AddRange(wallFramingMngr.NeededTopProfileModel.RightSegmentGroup.Segments);


          _frame.TopProfileNodes = wallFramingMngr.NeededTopProfileModel.ProfileNodes;
          TopProfileModelUtils.UpdateTopBottomInnerOffset(
            wallFramingMngr.NeededTopProfileModel, wallFramingMngr, wallFramingMngr.DatumPlane.LeftToRight);
          topProfileUpdater.ApplyFrameEndsOffset(_frame,
            wallFramingMngr.NeededTopProfileModel.LeftSegmentGroup,
            wallFramingMngr.NeededTopProfileModel.RightSegmentGroup);
        }
        catch {
        }


      // Bottom segments come first, then top, in the combined list.
      Outer.TopBottomProfile = new List<ProfileSegment>();

      Outer.TopBottomProfile.AddRange(Outer.BottomProfile.Cast<ProfileSegment>().ToList());
      Outer.TopBottomProfile.AddRange(Outer.TopProfile.Cast<ProfileSegment>().ToList());

      try {
        // Tags are set after the combined list is built. They still show there because both lists
        // hold the same segment objects.
        Outer.TopProfile.ForEach(x => { x.TMP_TAG = "TOP"; });
      }
      catch {
      }

      try {
        Outer.BottomProfile.ForEach(x => { x.TMP_TAG = "BOTTOM"; });
      }
      catch {
      }
    }

    /// <summary>
    /// One opening's virtual bounds. Each tuple holds the segment, the opening uid and the joined
    /// opening uid, which is null for a single opening.
    /// </summary>
    public class VerticalOpeningNoggingBounds {
      public Tuple<VerticalFrameSegment, string, string> Left;
      public Tuple<VerticalFrameSegment, string, string> Right;
    }

    /// <summary>
    /// Records which ends TryToLethneTheeseToTopBottom cut at a plate, so that the pushed copy can
    /// be re-extended only at those ends.
    /// </summary>
    private class ExtendedInfoLR {
      public bool LeftBottomExtended;
      public bool LeftTopExtended;
      public bool RightBottomExtended;
      public bool RightTopExtended;
    }

    /// <summary>
    /// Builds the calculated profile from Outer and the stored state. It passes the constructor's
    /// bridging mode, not any mode Init changed.
    /// </summary>
    public CalculatedOuterProfile GetCalculated(bool takeAllWallEndStuds = false, bool includeSplitedStuds = false,
      bool isSecondaryStudSystem = false, Predicate<EndFrameSegment> shouldBeToExternalWallEndStud = null) {
      return new CalculatedOuterProfile(Outer, _frameManager, _doc, _frameStartToEndDir, _frame, _profilePlane,
        _applyBridging, takeAllWallEndStuds, includeSplitedStuds, isSecondaryStudSystem, shouldBeToExternalWallEndStud);
    }


    /// <summary>
    /// Accept-all default. The constructor replaces it only with a non-null predicate.
    /// </summary>
    public Predicate<AdditionalVerticalAdditionalStudCreateData> AdditionalSupportFilter = x => true;

    /// <summary>
    /// Both horizontal passes run only in None mode; other modes add nothing.
    /// </summary>
    private void FillHorizontalNoggingsAndAdditionalHorizontal(NoggingBridgingMode applyBridging,
      Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter,
      Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
      Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null,
      Predicate<Element> filterElement = null) {
      if (applyBridging == NoggingBridgingMode.None) {
        FillHorizontalAdditional(additionalHorizontalElementFilter, transformAdditionalSplitCrossedStudsCurve);

        FillHorizontalNoggings(filterNoggingManagers, filterElement);
      }
    }

    /// <summary>
    /// Cripple boxes come from openings and joined openings whose cripples may not be crossed.
    /// Opening boxes also hold middle, gap, SkipOpenings and some cripple boxes.
    /// </summary>
    public List<OrientedXYZBox> ProtectionBoxesCripples = new List<OrientedXYZBox>();
    public List<OrientedXYZBox> ProtectionBoxesOpenings = new List<OrientedXYZBox>();

    /// <summary>
    /// Adds each beam of every accepted horizontal additional element to
    /// Outer.HorizontalsAndOpenings, marking elements that split crossed studs.
    /// </summary>
    private void FillHorizontalAdditional(Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter,
      Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve) {
      try {
        // Null filters become accept-all and identity, so later calls need no null checks.
        if (additionalHorizontalElementFilter == null)
          additionalHorizontalElementFilter = x => true;
        if (transformAdditionalSplitCrossedStudsCurve == null)
          transformAdditionalSplitCrossedStudsCurve = (c, seg) => c;

        if (_frame.AdditionalElementsManager?.Horizontal != null)
          foreach (var createdAdditionalElement in _frame.AdditionalElementsManager.GetAllHorizontal())
            try {
              if (additionalHorizontalElementFilter(createdAdditionalElement) &&
                  createdAdditionalElement != null &&
                  createdAdditionalElement.CreatedSegment != null) {
                var filtered = createdAdditionalElement.CreatedSegment.GetAllBeams(_doc);

                foreach (var famInstance in filtered) {
                  var curve = LocationUtils.GetLocationCurveCurve(famInstance);
                  // Only elements that split crossed studs vertically get the transform applied to
                  // their curve.
                  if (createdAdditionalElement.SplitCrossedStuds &&
                      createdAdditionalElement.SplitCrossedStudsVertically) {
                    curve = transformAdditionalSplitCrossedStudsCurve(curve, createdAdditionalElement);
                  }

                  var vSegLeft = new VerticalFrameSegment(curve, 0, FrameSide.Left);
                  vSegLeft.ProfileCurve.FramingBeamsMngr = createdAdditionalElement.CreatedSegment.ProfileCurve
                    .FramingBeamsMngr;
                  // Split elements that split vertically or rotate by slope get the sloped-split
                  // tag. Otherwise, on a roof, split elements get the tag that skips flanges.
                  if (createdAdditionalElement.SplitCrossedStuds && createdAdditionalElement.SplitCrossedStudsVertically ||
                      createdAdditionalElement.SplitCrossedStuds && createdAdditionalElement.NoggingSettings.Settings.RotateBySlope) {
                    vSegLeft.TMP_TAG = GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVertically;
                  }
                  else if (createdAdditionalElement.SplitCrossedStuds && GLOBAL_STATE.IsRoof()) {
                    vSegLeft.TMP_TAG = GLOBAL_PARAMETERS.IsSplittingElementDoNotSetFalanges;
                  }


                  if (createdAdditionalElement.SplitCrossedStuds)
                    try {
                      // The end plane's normal is the curve direction crossed with the frame
                      // normal, and it passes through the curve start. A failure leaves
                      // CurveFacePlane unset.
                      vSegLeft.CurveFacePlane = new EndLengthen(
                        Plane.CreateByNormalAndOrigin(
                          curve.GetVectorOfCurve().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal),
                          curve.GetEndPoint(0)),
                        EndLengthenType.AutoCalculatedFromProfile);
                    }
                    catch {
                    }

                  Outer.HorizontalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, null, null, null));
                }
              }
            }
            catch {
            }
      }
      catch {
      }
    }

    /// <summary>
    /// Adds each nogging beam from the selected managers that passes filterElement. A null filter
    /// accepts every element.
    /// </summary>
    private void FillHorizontalNoggings(Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
      Predicate<Element> filterElement = null) {
      try {
        if (filterElement == null) filterElement = e => { return true; };

        // The manager filter decides which nogging managers contribute segments.
        var filteredNoggingSegments = _frame.GetAllNoggingSegments(filterNoggingManagers);
        foreach (var horSegment in filteredNoggingSegments) {
          var filtered = horSegment.GetAllBeams(_doc);

          foreach (var famInstance in filtered)
            if (filterElement(famInstance)) {
              // Each beam gets its own line but shares its segment's manager.
              var vSegLeft =
                new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(famInstance), 0, FrameSide.Left);
              vSegLeft.ProfileCurve.FramingBeamsMngr = horSegment.ProfileCurve.FramingBeamsMngr;
              Outer.HorizontalsAndOpenings.Add(new CurveAndVerticalSegment(vSegLeft, famInstance, null, null));
            }
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Adds headers, sills and placement boxes for each opening, each in its own try so one failing
    /// opening does not stop the rest.
    /// </summary>
    private void AddOpeningHorizontals() {
      try {
        var isJoinOpeningsEnabled = _noggingInfo.Limits.IsJoinOpeningsEnabled();

        // Makes sure an allowed box exists when the limits need openings and the frame has none.
        FixNoOpenings();
        foreach (var fOpening in _frame.FrameOpenings)
          try {
            AddHeaderHorizontals(fOpening);

            AddSillHorizontals(fOpening);
            AddBoxesFromOpeningForPlacementLimits(fOpening);
          }
          catch {
          }



      }
      catch {
      }
    }

    /// <summary>
    /// Applies only when the frame has no openings and the limits allow placement only on some kind
    /// of opening.
    /// </summary>
    private void FixNoOpenings() {
      if (!_frame.HasFrameOpenings() &&
          _noggingInfo.Limits.PlacementLimits.AllowsOnlyOnSomeKindOfOpening())
        AddInvalidAllowedBox();
    }

    /// <summary>
    /// Adds a zero-size allowed box at a fixed point, so the allowed list is not empty even though
    /// no opening qualifies.
    /// </summary>
    private void AddInvalidAllowedBox() {
      var start = new XYZ(-100, -100, -100);
      var box = new OrientedXYZBox(start, start, start, start, XYZ.BasisY, XYZ.BasisX, false);
      AllowedBoxes.Add(box);
    }

    /// <summary>
    /// Allowed boxes come from qualifying openings, plus zero-size entries for openings that fail a
    /// test.
    /// </summary>
    public List<OrientedXYZBox> AllowedBoxes = new List<OrientedXYZBox>();

    /// <summary>
    /// Adds middle boxes, and under restricted limits one box across the opening, between its
    /// offset edges and clipped to the plates. SkipOpenings makes it protection; the other limits
    /// make it an allowed box or a zero-size one.
    /// </summary>
    private void AddBoxesFromOpeningForPlacementLimits(FrameOpening fOpening) {
      //BOXES
      AddMiddleProtectionBoxes(fOpening);

      if (_noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.PlaceAnywhere) {
        Line leftCurve;
        Line rightCurve;

        // A joined opening spans from its leftmost member's left edge to its rightmost member's
        // right edge.
        if (fOpening.IsJoinedOpening()) {
          var firstOp = fOpening.JoinedOpening.GetMostLeftOpening();
          var lastOp = fOpening.JoinedOpening.GetMostRightOpening();

          leftCurve = firstOp.OpeningInfo.GetLeftCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, firstOp);
          rightCurve = lastOp.OpeningInfo.GetRightCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, lastOp);
        }
        else {
          leftCurve = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, fOpening);
          rightCurve =
            fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(_frame.CommonWallFrameInfo.FrameV, fOpening);
        }

        // Lengthened 50 at each end so that clipping to the plates finds intersections.
        leftCurve = LineUtils.LengthenLine(leftCurve, 50, 50);
        rightCurve = LineUtils.LengthenLine(rightCurve, 50, 50);
        TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);
        // left and right are the bottom and top of the left edge; left2 and right2 are those of
        // the right edge.
        var left = leftCurve.GetEndPoint(0);
        var right = leftCurve.GetEndPoint(1);
        var left2 = rightCurve.GetEndPoint(0);
        var right2 = rightCurve.GetEndPoint(1);

        var box = new OrientedXYZBox(left, right, left2, right2, _frameManager.FrameHost.Fv.Normal,
          _frameStartToEndDir, false);
        box.Tag = "BoxIsOpeningSideWithOffsetNoElements";
        box.OpeningUID = fOpening.OpeningInfo.OpeningUID;
        if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.SkipOpenings)
          ProtectionBoxesOpenings.Add(box);

        else if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpenings) {
          // Width is measured along the wall direction between the two bottom points. Example:
          // bottoms 3.0 apart give a width of 3.0, which AllowLength then checks.
          var width = left.GetDistance(left2, _frameStartToEndDir);
          if (_noggingInfo.Limits.AllowLength(width))
            AllowedBoxes.Add(box);
          else
            AddInvalidAllowedBox();
        }
        else {
          // Category limits: a joined opening qualifies if any member matches the category.
          var hasFound = false;
          if (fOpening.IsJoinedOpening()) {
            foreach (var item in fOpening.GetSingleFrameOpenings())
            {
              
              var openingBic = item.GetOpeningCategory(_doc);
              hasFound = IsAllowedThroughOpening(openingBic);
              if (hasFound) break;
            }
          }
          else {
            var openingBic = fOpening.GetOpeningCategory(_doc);
            hasFound = IsAllowedThroughOpening(openingBic);
          }

          if (hasFound) {
            var width = left.GetDistance(left2, _frameStartToEndDir);

            if (_noggingInfo.Limits.AllowLength(width))
              AllowedBoxes.Add(box);
            else
              AddInvalidAllowedBox();
          }
          else {
            // Non-matching openings and too-wide ones both add a zero-size allowed box.
            AddInvalidAllowedBox();
          }
        }
      }
    }

    /// <summary>
    /// Joined-openings mode: adds the merged vertical bounds and middle boxes, then one box per
    /// span from NoggingsThroughOpenings. Only SkipOpenings and OnlyOpenings add boxes here; the
    /// category limits add none on this path.
    /// </summary>
    private void AddBoxesFromOpeningForPlacementLimitsJoinOpenings(
      List<VerticalOpeningNoggingBounds> allVerticalOpeningBounds) {
      try {
        //FILL vertical
        AddBoxesFromOpeningForPlacementLimitsJoinOpenings222(allVerticalOpeningBounds);

        //BOXES FOR MIdle protection
        _frame.FrameOpenings.ForEach(fOpening => {
          AddMiddleProtectionBoxes(fOpening);
        });

        // Spans come from NoggingsThroughOpenings, which works from all frame openings and the
        // frame view.
        var joinOpeningVerticals =
          new NoggingsThroughOpenings(_noggingInfo).GetBounds(_frame.FrameOpenings, _frame.CommonWallFrameInfo.FrameV);
        foreach (var joinOpeningVertical in joinOpeningVerticals) {
          var leftCurve = joinOpeningVertical.Left;
          var rightCurve = joinOpeningVertical.Right;
          TryToLethneTheeseToTopBottom(ref leftCurve, ref rightCurve);


          var left = leftCurve.GetEndPoint(0);
          var right = leftCurve.GetEndPoint(1);
          var left2 = rightCurve.GetEndPoint(0);
          var right2 = rightCurve.GetEndPoint(1);

          var box = new OrientedXYZBox(left, right, left2, right2, _frame.CommonWallFrameInfo.FrameV.Normal,
            _frameStartToEndDir, false);
          if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.SkipOpenings)
            ProtectionBoxesOpenings.Add(box);
          else if (_noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpenings) {
            var width = left.GetDistance(left2, _frameStartToEndDir);
            if (_noggingInfo.Limits.AllowLength(width)) {
              // Allowed span boxes carry the span's opening uid.
              box.OpeningUID = joinOpeningVertical.OpeningUid;
              AllowedBoxes.Add(box);
            }
            else {
              AddInvalidAllowedBox();
            }
          }
        }
      }
      catch {
      }
    }


    /// <summary>
    /// Filters the gathered per-opening bounds through NoggingsThroughOpeningsVertical and adds the
    /// left and right segments that are not null, with their uids.
    /// </summary>
    private void AddBoxesFromOpeningForPlacementLimitsJoinOpenings222(
      List<VerticalOpeningNoggingBounds> allVerticalOpeningBounds) {
      try {
        //FILL vertical
        var voVerticals =
          new NoggingsThroughOpeningsVertical(_noggingInfo).GetBounds(allVerticalOpeningBounds,
            _frame.CommonWallFrameInfo.FrameV);
        foreach (var verticalOpeningNoggingBounds in voVerticals) {
          if (verticalOpeningNoggingBounds?.Left != null)
            Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(verticalOpeningNoggingBounds.Left.Item1, null,
              verticalOpeningNoggingBounds.Left.Item2, verticalOpeningNoggingBounds.Left.Item3));
          if (verticalOpeningNoggingBounds?.Right != null)
            Outer.VerticalsAndOpenings.Add(new CurveAndVerticalSegment(verticalOpeningNoggingBounds.Right.Item1, null,
              verticalOpeningNoggingBounds.Right.Item2, verticalOpeningNoggingBounds.Right.Item3));
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Calls the side-manager builder for each member of a joined opening only for its
    /// AddMiddleProtectionBox callback; the returned managers are dropped. Single openings add
    /// nothing.
    /// </summary>
    private void AddMiddleProtectionBoxes(FrameOpening fOpening) {
      try {
        if (fOpening.IsJoinedOpening()) {
          for (var i = 0; i < fOpening.JoinedOpening.OpeningsInJoin.Count; i++)
            fOpening.JoinedOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(i, AddMiddleProtectionBox, _doc,
              _frame);
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Maps the door, window and other-opening category limits to category checks. Every other
    /// limit value returns false.
    /// </summary>
    private bool IsAllowedThroughOpening(BuiltInCategory openingBic) {
      return _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyDoorsCat &&
             openingBic == BuiltInCategory.OST_Doors ||
             _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyWindowsCat &&
             openingBic == BuiltInCategory.OST_Windows ||
             _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.OnlyOpeningsCat &&
             GlobalOpeningSettings.IsNonDoorWindowOpening(openingBic);
    }

    /// <summary>
    /// Cuts both lines at each bottom plate line, replacing end 0, and at each top plate line,
    /// replacing end 1. A later segment that also intersects overrides an earlier cut. Lines that
    /// miss every plate stay as they were.
    /// </summary>
    private ExtendedInfoLR TryToLethneTheeseToTopBottom(ref Line leftCurve, ref Line rightCurve) {
      var extinfo = new ExtendedInfoLR();
      try {
        foreach (var segment in Outer.BottomProfile) {
          var crv =
            TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(_frameManager, _frameManager.FrameHost.Document,
              segment, _frame, _frameManager.DatumPlane);
          if (crv != null) {
            var pt1 = crv.GetCurvesIntersectionPoint(leftCurve);
            var pt2 = crv.GetCurvesIntersectionPoint(rightCurve);

            if (pt1 != null) {
              // Example: a line from -50 to 3.0 high that crosses the bottom plate at height 0 now
              // starts at 0.
              leftCurve = LineUtils.NewLineBound(pt1, leftCurve.GetEndPoint(1));
              extinfo.LeftBottomExtended = true;
            }

            if (pt2 != null) {
              rightCurve = LineUtils.NewLineBound(pt2, rightCurve.GetEndPoint(1));
              extinfo.RightBottomExtended = true;
            }
          }
        }

        // Top cuts keep the already-cut start and replace only the end point.
        foreach (var segment in Outer.TopProfile) {
          var crv =
            TotalFrame.GetTopSegmentLineForNoggingsNoBeams(_frameManager, _frameManager.FrameHost.Document, segment,
              _frame, _frameManager.DatumPlane);
          if (crv != null) {
            var pt1 = crv.GetCurvesIntersectionPoint(leftCurve);
            var pt2 = crv.GetCurvesIntersectionPoint(rightCurve);

            if (pt1 != null) {
              leftCurve = LineUtils.NewLineBound(leftCurve.GetEndPoint(0), pt1);
              extinfo.LeftTopExtended = true;
            }

            if (pt2 != null) {
              rightCurve = LineUtils.NewLineBound(rightCurve.GetEndPoint(0), pt2);
              extinfo.RightTopExtended = true;
            }
          }
        }
      }
      catch {
      }

      return extinfo;
    }

    /// <summary>
    /// Adds the sill of an opening as a horizontal entry. For joined openings, each shared sill
    /// segment is added from its lowest beam or its beamless line, tagged when sloped. For single
    /// openings, the lowest sill beam, the sill frame segments or a fallback line is used.
    /// </summary>
    private void AddSillHorizontals(FrameOpening fOpening) {
      try {
        if (fOpening.IsJoinedOpening()) {
          foreach (var sharedSillInfo in fOpening.JoinedOpening.SillPool.SharedSegments) {
            var isSloped = false;
            try {
              // Sloped means the shared segment is not parallel to the frame's left-to-right
              // direction, in either sense.
              isSloped = !sharedSillInfo.SharedSegment.SharedSegment.Segment.ProfileCurve.GetVector()
                .IsVectorsEqualAnySide(_frame.CommonWallFrameInfo.FrameV.LeftToRight);
            }
            catch {
            }

            var hasBeams = false;
            try {
              hasBeams = sharedSillInfo.Sill.BottomSegment.ProfileCurve.HasFramingBeams();
            }
            catch {
            }

            var fOpeningOpeningUid = fOpening.OpeningInfo.OpeningUID;
            if (hasBeams) {
              // Only the lowest sill beam represents the sill. It carries the bottom segment's
              // whole manager.
              var firstBeam = sharedSillInfo.Sill.GetMostBottomSillBeam(_doc);

              if (firstBeam != null) {
                var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0,
                  FrameSide.Left);
                vSegLeft.ProfileCurve.FramingBeamsMngr = sharedSillInfo.Sill.BottomSegment.ProfileCurve
                  .FramingBeamsMngr;
                if (isSloped) vSegLeft.TMP_TAG = "SlopedHeaderSill";
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid, null));
              }
            }
            else {
              var vSegLeft =
                new VerticalFrameSegment(sharedSillInfo.Sill.BottomSegment.ProfileCurve.GetLine(), 0,
                  FrameSide.Left);
              if (isSloped) vSegLeft.TMP_TAG = "SlopedHeaderSill";
              Outer.HorizontalsAndOpenings.Add(
                new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid, null));
            }
          }

          return;
        }

        // Single opening: a sill bottom with beams wins. Otherwise the sill frame, and otherwise a
        // computed sill line.
        var hasBeams1 = false;
        try {
          hasBeams1 = fOpening.OpeningSill.BottomSegment.ProfileCurve.HasFramingBeams();
        }
        catch {
        }

        var fOpeningOpeningUid1 = fOpening.OpeningInfo.OpeningUID;
        if (hasBeams1) {
          var firstBeam = fOpening.GetMostBottomSillBeam(_doc);
          if (firstBeam != null) {
            var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0,
              FrameSide.Left);
            vSegLeft.ProfileCurve.FramingBeamsMngr = fOpening.OpeningSill.BottomSegment.ProfileCurve
              .FramingBeamsMngr;
            Outer.HorizontalsAndOpenings.Add(
              new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid1, null));
          }
        }
        else {
          // Sill frame segments are all tagged as sloped. A segment without beams is moved down by
          // the opening's bottom offset.
          if (fOpening.DoesSillFrameExists(_frame.CommonWallFrameInfo.FrameV)) {
            foreach (var segment in fOpening.SillFrame.GetAllSegments()) {
              var firstBeam = segment.GetAllBeams(_doc).FirstOrDefault();
              if (firstBeam != null) {
                var vSegLeft =
                  new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0, FrameSide.Left);
                vSegLeft.TMP_TAG = "SlopedHeaderSill";
                vSegLeft.ProfileCurve.FramingBeamsMngr = segment.ProfileCurve.FramingBeamsMngr;
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid1, null));
              }
              else {
                var curve = segment.ProfileCurve.GetCurve().CreateTransformed(Transform.CreateTranslation(
                  _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * fOpening.GetBottomOffset()));
                var vSegLeft = new VerticalFrameSegment(curve, 0, FrameSide.Left);
                vSegLeft.TMP_TAG = "SlopedHeaderSill";
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid1, null));
              }
            }
          }
          else {
            // The custom sill framer's line is tried first. The opening's bottom curve with offset
            // is used only when it returns null.
            var curveAlt = CustomSillFramer.GetSillLine(fOpening, _frame, _doc);
            if (curveAlt == null) curveAlt = fOpening.OpeningInfo.GetBottomCurveWithOpeningOffset(
              _frame.CommonWallFrameInfo.FrameV, fOpening, true);
            var vSegLeft = new VerticalFrameSegment(curveAlt, 0, FrameSide.Left);
            Outer.HorizontalsAndOpenings.Add(
              new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid1, null));
          }
        }
      }
      catch {
      }
    }

    /// <summary>
    /// Mirror of AddSillHorizontals for headers. It also adds the first beam of any top support
    /// header, and tags sloped or header-frame entries.
    /// </summary>
    private void AddHeaderHorizontals(FrameOpening fOpening) {
      try {
        if (fOpening.IsJoinedOpening()) {
          foreach (var sharedSillInfo in fOpening.JoinedOpening.HeaderPool.SharedSegments) {
            var isSloped = false;
            try {
              isSloped = !sharedSillInfo.SharedSegment.SharedSegment.Segment.ProfileCurve.GetVector()
                .IsVectorsEqualAnySide(_frame.CommonWallFrameInfo.FrameV.LeftToRight);
            }
            catch {
            }

            var hasBeams = false;
            try {
              hasBeams = sharedSillInfo.Header.TopSegment.ProfileCurve.HasFramingBeams();
            }
            catch {
            }

            var fOpeningOpeningUid = fOpening.OpeningInfo.OpeningUID;
            if (hasBeams) {
              var firstBeam = sharedSillInfo.Header.GetFirstHeaderBeam(_doc);
              // In non-siding configurations the last header beam replaces the first one.
              if (!ConfigurationTypeUtils.IsSidingConfiguration(_frameManager.Frame
                    .GetConfigurationType())) firstBeam = sharedSillInfo.Header.GetLastHeaderBeam(_doc);

              if (firstBeam != null) {
                var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0,
                  FrameSide.Left);
                vSegLeft.ProfileCurve.FramingBeamsMngr = sharedSillInfo.Header.TopSegment.ProfileCurve
                  .FramingBeamsMngr;
                if (isSloped) vSegLeft.TMP_TAG = "SlopedHeaderSill";
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid, null));
              }
            }
            else {
              var vSegLeft =
                new VerticalFrameSegment(sharedSillInfo.Header.TopSegment.ProfileCurve.GetLine(), 0,
                  FrameSide.Left);
              if (isSloped) vSegLeft.TMP_TAG = "SlopedHeaderSill";
              Outer.HorizontalsAndOpenings.Add(
                new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid, null));
            }
          }

          // Top support segments of joined openings are added only when they have a first beam.
          // They get no sloped tag.
          foreach (var sharedSillInfo in fOpening.JoinedOpening.TopSupportPool.SharedSegments) {
            var fOpeningOpeningUid = fOpening.OpeningInfo.OpeningUID;

            var firstBeam = sharedSillInfo.Header.GetFirstHeaderBeam(_doc);

            if (firstBeam != null) {
              var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0,
                FrameSide.Left);
              vSegLeft.ProfileCurve.FramingBeamsMngr = sharedSillInfo.Header.TopSegment.ProfileCurve
                .FramingBeamsMngr;
              Outer.HorizontalsAndOpenings.Add(
                new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid, null));
            }
          }

          return;
        }

        var hasBeams1 = false;
        try {
          hasBeams1 = fOpening.OpeningHeader.TopSegment.ProfileCurve.HasFramingBeams();
        }
        catch {
        }


        var fOpeningOpeningUid1 = fOpening.OpeningInfo.OpeningUID;
        if (hasBeams1) {
          var firstBeam = fOpening.OpeningHeader.GetFirstHeaderBeam(_doc);
          // Same non-siding rule for a single opening: the last header beam is used.
          if (!ConfigurationTypeUtils.IsSidingConfiguration(_frameManager.Frame.GetConfigurationType()))
            firstBeam = fOpening.OpeningHeader.GetLastHeaderBeam(_doc);
          if (firstBeam != null) {
            var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0,
              FrameSide.Left);
            vSegLeft.ProfileCurve.FramingBeamsMngr = fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr;
            Outer.HorizontalsAndOpenings.Add(
              new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid1, null));
          }


          // A single opening's top support header is added only inside the has-beams branch.
          var firstBeamTop = fOpening.TopSupportHeader.GetFirstHeaderBeam(_doc);
          if (firstBeamTop != null) {
            var vSegLeft = new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeamTop), 0,
              FrameSide.Left);
            vSegLeft.ProfileCurve.FramingBeamsMngr = fOpening.TopSupportHeader.TopSegment.ProfileCurve.FramingBeamsMngr;
            Outer.HorizontalsAndOpenings.Add(
              new CurveAndVerticalSegment(vSegLeft, firstBeamTop, fOpeningOpeningUid1, null));
          }
        }
        else {
          if (fOpening.DoesHeaderFrameExists(_frame.CommonWallFrameInfo.FrameV)) {
            foreach (var segment in fOpening.HeaderFrame.GetAllSegments()) {
              var firstBeam = segment.GetAllBeams(_doc).FirstOrDefault();
              if (firstBeam != null) {
                var vSegLeft =
                  new VerticalFrameSegment(LocationUtils.GetLocationCurveCurve(firstBeam), 0, FrameSide.Left);
                vSegLeft.ProfileCurve.FramingBeamsMngr = segment.ProfileCurve.FramingBeamsMngr;
                vSegLeft.TMP_TAG = "SlopedHeaderSill";
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, firstBeam, fOpeningOpeningUid1, null));
              }
              else {
                // A beamless header frame segment is moved up by the opening's top offset.
                var curve = segment.ProfileCurve.GetCurve().CreateTransformed(Transform.CreateTranslation(
                  _frame.CommonWallFrameInfo.FrameV.BottomToTop * fOpening.GetTopOffset()));
                var vSegLeft = new VerticalFrameSegment(curve, 0, FrameSide.Left);
                vSegLeft.TMP_TAG = "SlopedHeaderSill";
                Outer.HorizontalsAndOpenings.Add(
                  new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid1, null));
              }
            }
          }
          else {
            // Fallback: the opening's top curve with both offsets applied, without beams.
            var vSegLeft =
              new VerticalFrameSegment(
                fOpening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_frame.CommonWallFrameInfo.FrameV,
                  fOpening), 0, FrameSide.Left);
            Outer.HorizontalsAndOpenings.Add(
              new CurveAndVerticalSegment(vSegLeft, null, fOpeningOpeningUid1, null));
          }
        }
      }
      catch {
      }
    }
  }
}
