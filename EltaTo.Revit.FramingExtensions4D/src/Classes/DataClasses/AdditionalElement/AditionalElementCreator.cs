/*
 * Lets a user add extra horizontal noggings, vertical studs and vertical support studs to an
 * existing Revit wall frame. A second set of helpers deletes such additions and braces, or
 * restores deleted copied studs. Placement starts with one or two picks that fix the frame being
 * edited, opens a settings window on a create-data object, and then expands that object into a
 * numbered group of copies whose offsets grow by the configured spacing. Each copy is either built
 * at once by a creator and followed by a short group update, or stored in the frame's
 * additional-elements manager and applied by a full frame update; either way the frame is then
 * persisted to its host. The picked host and frame and the opening boxes are cached on the
 * instance, so each public placement runs on a fresh instance, while the deletion helpers are
 * static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using EltaTo.Geometry;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Utilities.GenericUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using EltaTo.Geometry.Comparers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// Holds the state of one interactive placement: the document pair it was created for, the host
    /// and frame fixed by the first pick, and the opening boxes cached for the creators. The fields
    /// start empty on construction, and later steps read _currentHostObject and _currentFrame
    /// directly, so the picking steps must run first.
    /// </summary>
    public class AditionalElementCreator
    {
        /// <summary>
        /// _uiDoc drives every pick prompt and selection clear; _doc is its Document, used for
        /// selection filters, segment lookups and the settings windows.
        /// </summary>
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;

        /// <summary>
        /// Null until a pick resolves a frame; PickStudFromCurrentFrame and PlaceAdditionalElement
        /// set these two together, and once they are set, later picks are limited to studs of this
        /// frame.
        /// </summary>
        private FramingHost _currentHostObject;
        private TotalFrame _currentFrame;

        /// <summary>
        /// Filled once by InitOpeningBoxes from the first manager passed in, then reused for every
        /// later copy and call on this instance.
        /// </summary>
        private List<OrientedXYZBox> _openingBoxes;
        private List<OrientedBoundingBoxFromElements> _openingBoxesFromElements;
        private List<OrientedXYZBox> _tJoinBoxesFromGaps;
        /// <summary>
        /// Title shown on every settings window opened by the two LetUserModifyCreateData
        /// overloads.
        /// </summary>
        private readonly string _formCaption;

        /// <summary>
        /// Only stores the document pair and the caption; uiDoc must not be null, because its
        /// Document is read here.
        /// </summary>
        public AditionalElementCreator(UIDocument uiDoc, string formCaption)
        {
            _formCaption = formCaption;

            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>
        /// Runs one placement on a new creator built from the same document and caption, so the
        /// cached host, frame and opening boxes of this instance are neither used nor changed.
        /// PlaceAdditionalElement catches its own exceptions, so the result is Succeeded whenever
        /// the run starts, even when the user cancels a pick or the window. Cancelled is returned
        /// only if creating the worker or starting it throws.
        /// </summary>
        public Result AddAdditionalElements(AdditionalElementType addType)
        {
            Result result = Result.Cancelled;
            try
            {
                AditionalElementCreator createMaker = new AditionalElementCreator(_uiDoc, _formCaption);
                result = createMaker.StartPlacingAdditionalElements(addType);
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Wraps PlaceAdditionalElement; the result is fixed at Succeeded because that method
        /// reports nothing back.
        /// </summary>
        private Result StartPlacingAdditionalElements(AdditionalElementType addType = AdditionalElementType.Horizontal)
        {
            PlaceAdditionalElement(addType);
            return Result.Succeeded;
        }

        /// <summary>
        /// Drives the whole placement in two phases. First it resolves the frame and a starting
        /// element from user picks whose kind depends on addType. If that succeeds, it branches
        /// into the horizontal nogging path or the vertical path; each opens a settings window,
        /// builds numbered copies, and updates and persists the frame. Any exception ends the
        /// placement in the outer catch, after the inner finally blocks have hidden progress and,
        /// in the vertical path, run the pending frame update.
        /// </summary>
        private void PlaceAdditionalElement(AdditionalElementType addType)
        {
            try
            {
                // The first pick fills the start stud and its click point; isGoodToPlace decides
                // whether the second phase runs.
                XYZ pickedStartPoint = null;
                FamilyInstance pickedStartStud = null;
                bool isGoodToPlace = false;
                // Horizontal: no frame is known yet on this fresh instance, so the first pick may
                // be any vertical stud in the model, and that stud also fixes _currentHostObject
                // and _currentFrame.
                if (addType == AdditionalElementType.Horizontal)
                {
                    PickStudFromCurrentFrame(out pickedStartPoint, out pickedStartStud,
                        AdditionalElementType.Horizontal);
                    isGoodToPlace = pickedStartStud != null;
                }
                else
                {
                    WallAndFrames hostAndFrames = null;

                    FamilyInstance pickedEndPlate = null;
                    XYZ pickedEndPoint = null;

                    // Support studs span between two horizontal elements, so the first pick here
                    // accepts only a horizontal element that carries frame data.
                    if (addType == AdditionalElementType.SupportStudVertical)
                    {
                        OnlyHorizontalStudWithFrameDataSelectionFilter selection = new(_doc);

                        string caption =
                            Localization.GetString("messageSelectHorizontalElement");

                        FamilyInstance stud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pickedEndPoint, caption, selection);

                        if (stud != null)
                        {
                            // The frame and its framed host are both read back from the picked
                            // element. The host is wrapped with just this one frame, so the shared
                            // checks below treat it like the result of GetSingleFrameFromStud.
                            TotalFrame frame =
                                ExtractFrameRelatedDataFromElement.GetFrameFromStud(stud);

                            if (frame != null)
                            {
                                hostAndFrames = new WallAndFrames(
                                    ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(stud));
                                hostAndFrames.Frames = new List<TotalFrame>() { frame };
                                pickedEndPlate = stud;

                                // Arc hosts are rejected for support studs: the method ends before
                                // any frame is adopted or any window opens.
                                if (hostAndFrames.IsArc())
                                {
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Plain vertical studs: the user picks an element, and the helper returns
                        // the frame it belongs to together with the picked element and point.
                        hostAndFrames = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out pickedEndPlate, out pickedEndPoint,
                            false,
                            FramingLocalizationUtils.GetString("globalMessageSelectFrameToAddAdditionalStudTo"));
                    }

                    // Only the first frame returned is used. The picked element becomes the start
                    // stud only if it really belongs to that frame: as a vertical segment for the
                    // vertical types, or as a horizontal stud for support studs.
                    if (hostAndFrames?.Frames != null && hostAndFrames.Frames.Count > 0)
                    {
                        _currentHostObject = hostAndFrames.FrameHost;
                        _currentFrame = hostAndFrames.Frames[0];

                        if (addType != AdditionalElementType.SupportStudVertical)
                        {
                            if (null != _currentFrame.FindVerticalSegmentByBeamUid(pickedEndPlate.UniqueId))
                            {
                                pickedStartStud = pickedEndPlate;
                                pickedStartPoint = pickedEndPoint;
                            }
                        }
                        else if (_currentFrame.FindAnyHorizontalStudByBeamUid(pickedEndPlate.UniqueId, _doc) != null)
                        {
                            pickedStartStud = pickedEndPlate;
                            pickedStartPoint = pickedEndPoint;
                        }

                        // A plain vertical stud may go ahead without a start stud, because it can
                        // be measured from the frame itself; the other types need the confirmed
                        // start element.
                        isGoodToPlace = pickedStartStud != null || addType == AdditionalElementType.Vertical;
                    }
                }

                if (isGoodToPlace)
                {
                    // Horizontal path: a second pick, now limited to vertical studs of the adopted
                    // frame, gives the end stud, and the nogging run lies between the two picked
                    // studs.
                    if (addType == AdditionalElementType.Horizontal)
                    {
                        PickStudFromCurrentFrame(out var point, out var stud, AdditionalElementType.Horizontal);

                        if (stud != null)
                        {
                            // The window starts from the frame's stored horizontal settings, so
                            // values chosen in the previous placement on this frame are offered
                            // again.
                            _currentFrame.InitAdditionalManagerIfEmpty();
                            AdditionalElementCreateData data =
                                new AdditionalElementCreateData(_currentFrame.AdditionalElementsManager
                                    .AdditionalHorizontalElementSettings);

                            data.AddType = addType;
                            data.DistanceFromMeasureSegment =
                                CalculateOffsetsHorizontalMainElement(
                                    _currentFrame.AdditionalElementsManager.AdditionalHorizontalElementSettings);
                            data.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(),
                                "-1-", pickedStartStud, StudType.INVALID);
                            data.EndSegment = new LineBeamAndSegmentUID(stud.GetLocationCurveLineAsCopy(), "-1-", stud,
                                StudType.INVALID);

                            // Orders the ends along the frame rather than by click order.
                            // VectorUtils.GetVector gives a vector for the two click points, and
                            // when its dot product with the frame's start-to-end direction is
                            // negative, start and end are swapped. Example: a vector of (-3,0,0)
                            // against direction (1,0,0) gives -3, so the second stud becomes
                            // StartSegment. If this step throws, the click order is kept.
                            try
                            {
                                var vecBase = VectorUtils.GetVector(pickedStartPoint, point);
                                if (_currentFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()
                                        .DotProduct(vecBase) < 0)
                                {
                                    data.EndSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(), "-1-", pickedStartStud, StudType.INVALID);
                                    data.StartSegment = new LineBeamAndSegmentUID(stud.GetLocationCurveLineAsCopy(), "-1-", stud,
                                        StudType.INVALID);
                                }
                            }
                            catch
                            {
                                // ignored
                            }

                            // One copy by default; the user may raise the number in the window,
                            // and each copy becomes its own member of the group.
                            data.Number = 1;

                            // Nothing is created unless the window closes with a positive result.
                            // The window is given data, and everything below reads the user's
                            // values back from that object.
                            if (LetUserModifyCreateData(data))
                            {
                                try
                                {
                                    // Maps each end to a frame segment. A picked stud may be a
                                    // piece of a vertical stud cut by horizontal noggings. In that
                                    // case the end is flagged as crossed and pointed at the
                                    // original segment by UID, and its line, beam and beam UID are
                                    // cleared so it no longer refers to that piece.
                                    bool startCrossed = false;
                                    bool endCrossed = false;
                                    try
                                    {
                                        VerticalFrameSegment startSegment = _currentFrame.FindVerticalSegmentByBeamUid(data.StartSegment.SegmentBeamUID);
                                        VerticalFrameSegment endSegment = _currentFrame.FindVerticalSegmentByBeamUid(data.EndSegment.SegmentBeamUID);

                                        // The splitter also reports the beam's index within its
                                        // segment; when it gives none, the index is computed from
                                        // the beam UID instead.
                                        string startBeamIndexSegment;
                                        VerticalFrameSegment originalStartSegment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_currentFrame, _doc, data.StartSegment.SegmentBeamUID, out startBeamIndexSegment);
                                        if (originalStartSegment != null)
                                        {
                                            startCrossed = true;
                                            startSegment = originalStartSegment;
                                            data.StartSegment.SegmentUID = startSegment.UID;
                                            data.StartSegment.SegmentLine = null;
                                            data.StartSegment.SegmentBeam = null;
                                            data.StartSegment.SegmentBeamUID = null;
                                        }
                                        else
                                        {
                                            if (startSegment != null)
                                            {
                                                data.StartSegment.SegmentUID = startSegment.UID;
                                            }
                                        }
                                        if (string.IsNullOrWhiteSpace(startBeamIndexSegment))
                                        {
                                            var startSeg = data.StartSegment;
                                            data.StartSegment.BeamIndexInSegment = _currentFrame.GetBeamNumberInSegment(startSeg.SegmentBeamUID, _currentHostObject.Document);
                                        }
                                        else
                                        {
                                            data.StartSegment.BeamIndexInSegment = startBeamIndexSegment;
                                        }

                                        // The end stud goes through the same mapping and the same
                                        // index rule as the start stud.
                                        string endBeamIndexSegment;
                                        VerticalFrameSegment originalEndSegment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_currentFrame, _doc, data.EndSegment.SegmentBeamUID, out endBeamIndexSegment);
                                        if (originalEndSegment != null)
                                        {
                                            endCrossed = true;
                                            endSegment = originalEndSegment;
                                            data.EndSegment.SegmentUID = endSegment.UID;
                                            data.EndSegment.SegmentLine = null;
                                            data.EndSegment.SegmentBeam = null;
                                            data.EndSegment.SegmentBeamUID = null;
                                        }
                                        else
                                        {
                                            if (endSegment != null)
                                            {
                                                data.EndSegment.SegmentUID = endSegment.UID;
                                            }
                                        }

                                        if (string.IsNullOrWhiteSpace(endBeamIndexSegment))
                                        {
                                            var startSeg = data.EndSegment;
                                            data.EndSegment.BeamIndexInSegment = _currentFrame.GetBeamNumberInSegment(startSeg.SegmentBeamUID, _currentHostObject?.Document);
                                        }
                                        else
                                        {
                                            data.EndSegment.BeamIndexInSegment = endBeamIndexSegment;
                                        }
                                    }
                                    catch
                                    {
                                        // ignored
                                    }

                                    // If either end was a cut piece, the run must take the split
                                    // path below, even when the user did not ask to split crossed
                                    // studs.
                                    bool shouldBeSplit = startCrossed || endCrossed;

                                    // Progress is shown from here on; the finally at the end of
                                    // this block hides it again on every exit.
                                    FramingUpdater.StartProgress(true);
                                    Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));

                                    // The offset and settings are read again now that the window
                                    // has closed. The edited settings are written back to the
                                    // frame so that the next placement starts from them.
                                    data.DistanceFromMeasureSegment = CalculateOffsetsHorizontalMainElement(data.NoggingSettings);

                                    _currentFrame.AdditionalElementsManager.AdditionalHorizontalElementSettings =
                                        data.NoggingSettings;

                                    // Direct path, used when nothing needs splitting: every copy
                                    // is built straight away by a creator that shares one
                                    // WallFramingManager, and all copies share one new group UID.
                                    if (!data.SplitCrossedStuds && !shouldBeSplit)
                                    {
                                        string groupUid = Guid.NewGuid().ToString();


                                        WallFramingManager manager = new WallFramingManager(
                                            _currentHostObject, _currentFrame.LayerInfo.MainLayer,
                                            _currentFrame.DefaultFrameInfo, _currentFrame);

                                        // Each copy is a clone of data with a 1-based position in
                                        // the group. CalculateOffsetsHorizontal shifts its offset
                                        // by that position, and Array1.Number records the group
                                        // size on every copy.
                                        for (int i = 0; i < data.Number; i++)
                                        {
                                            AdditionalElementCreateData groupSegment =
                                                new AdditionalElementCreateData(data);
                                            groupSegment.GroupUid = groupUid;
                                            groupSegment.NumberInGroup = i + 1;
                                            CalculateOffsetsHorizontal(data, groupSegment);
                                            groupSegment.NoggingSettings.Settings.Array1.Number = data.Number;
                                            // Short-bay settings go to the short nogging creator,
                                            // which gets a fresh updater for the frame. Other
                                            // settings go to the long nogging creator, which needs
                                            // the opening boxes, so those are loaded on first use.
                                            if (data.NoggingSettings.Settings.IsShortBays())
                                            {
                                                FramingUpdater updater =
                                                    FramingUpdater.GetUpdaterForFrame(_currentHostObject,
                                                        _currentFrame);

                                                AdditionalHorizontalShortNoggingsCreator shortNoggingsCreator = new(
                                                    _currentHostObject, manager, updater);
                                                shortNoggingsCreator.Create(groupSegment, data, i + 1);
                                            }
                                            else
                                            {
                                                InitOpeningBoxes(manager);
                                                AdditionalHorizontalLongNoggingsCreator longNoggingsCreator = new(
                                                    _currentFrame, _currentHostObject, manager, _openingBoxes);


                                                longNoggingsCreator.CreateUpdate(groupSegment, data, i + 1);
                                            }
                                        }

                                        // With short updates enabled, only the new group is
                                        // refreshed and the frame is persisted; otherwise the full
                                        // UpdateFrame after this block does the refresh.
                                        if ((!data.SplitCrossedStuds && !shouldBeSplit) &&
                                            GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                        {
                                            HorizontalAdditionalNoggingCustomUpdater.ShortUpdate(manager, groupUid);
                                            _currentFrame.PersistOn(_currentHostObject,
                                                _currentFrame.LayerInfo.MainLayer);
                                        }

                                        manager.SetCurrentlayerWidthToVerticalBeams();
                                    }

                                    // Split path: the copies are not built here. The ends are
                                    // resolved again to original segments, the copies are stored
                                    // in the frame's Horizontal list, and a full frame update then
                                    // builds everything from the stored list.
                                    if (data.SplitCrossedStuds || shouldBeSplit)
                                    {
                                        // crossed
                                        try
                                        {
                                            // Ends that resolve to a segment, either as the
                                            // original of a cut piece or directly by beam UID,
                                            // lose their line, beam and beam UID here. That leaves
                                            // a segment UID plus a beam index as their only
                                            // reference.
                                            string startBeamIndexSegment;
                                            VerticalFrameSegment originalStartSegment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_currentFrame, _doc, data.StartSegment.SegmentBeamUID, out startBeamIndexSegment);
                                            if (originalStartSegment == null)
                                            {
                                                originalStartSegment = _currentFrame.FindVerticalSegmentByBeamUid(data.StartSegment.SegmentBeamUID);
                                            }

                                            string endBeamIndexSegment;
                                            VerticalFrameSegment originalEndSegment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_currentFrame, _doc, data.EndSegment.SegmentBeamUID, out endBeamIndexSegment);
                                            if (originalEndSegment == null)
                                            {
                                                originalEndSegment = _currentFrame.FindVerticalSegmentByBeamUid(data.EndSegment.SegmentBeamUID);
                                            }

                                            if (originalStartSegment != null)
                                            {
                                                if (string.IsNullOrWhiteSpace(startBeamIndexSegment))
                                                {
                                                    var startSeg = data.StartSegment;
                                                    data.StartSegment.BeamIndexInSegment = _currentFrame.GetBeamNumberInSegment(startSeg.SegmentBeamUID, _currentHostObject.Document);
                                                }
                                                else
                                                {
                                                    data.StartSegment.BeamIndexInSegment = startBeamIndexSegment;
                                                }
                                                data.StartSegment.SegmentUID = originalStartSegment.UID;
                                                data.StartSegment.SegmentLine = null;
                                                data.StartSegment.SegmentBeam = null;
                                                data.StartSegment.SegmentBeamUID = null;
                                            }
                                            if (originalEndSegment != null)
                                            {
                                                if (string.IsNullOrWhiteSpace(endBeamIndexSegment))
                                                {
                                                    var startSeg = data.EndSegment;
                                                    data.EndSegment.BeamIndexInSegment = _currentFrame.GetBeamNumberInSegment(startSeg.SegmentBeamUID, _currentHostObject.Document);
                                                }
                                                else
                                                {
                                                    data.EndSegment.BeamIndexInSegment = endBeamIndexSegment;
                                                }

                                                data.EndSegment.SegmentUID = originalEndSegment.UID;
                                                data.EndSegment.SegmentLine = null;
                                                data.EndSegment.SegmentBeam = null;
                                                data.EndSegment.SegmentBeamUID = null;
                                            }
                                        }
                                        catch
                                        {
                                            // ignored
                                        }

                                        // Uses the same group numbering and offsets as the direct
                                        // path, but each copy is added to the manager's Horizontal
                                        // list instead of being built.
                                        string groupUid = Guid.NewGuid().ToString();
                                        for (int i = 0; i < data.Number; i++)
                                        {
                                            AdditionalElementCreateData groupSegment =
                                                new AdditionalElementCreateData(data);
                                            groupSegment.GroupUid = groupUid;
                                            groupSegment.NumberInGroup = i + 1;
                                            CalculateOffsetsHorizontal(data, groupSegment);
                                            groupSegment.NoggingSettings.Settings.Array1.Number = data.Number;
                                            _currentFrame.AdditionalElementsManager.Horizontal.Add(groupSegment);
                                        }
                                        WallFramingManager manager = new WallFramingManager(
                                           _currentHostObject, _currentFrame.LayerInfo.MainLayer,
                                           _currentFrame.DefaultFrameInfo, _currentFrame);


                                        // The updater is given the new manager before UpdateFrame,
                                        // and PersistChanges writes the result back afterwards.
                                        FramingUpdater updater =
                                            FramingUpdater.GetUpdaterForFrame(_currentHostObject,
                                                _currentFrame);

                                        updater._frameManager = manager;
                                        updater.UpdateFrame(_currentFrame, true);
                                        updater.PersistChanges();


                                    }
                                    else if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                                    {
                                        FramingUpdater.GetUpdaterForFrame(_currentHostObject, _currentFrame)
                                            .UpdateFrame(_currentFrame, true);
                                    }
                                }
                                finally
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Vertical path: the window starts from the frame's stored vertical
                        // settings. Support studs first need a second horizontal pick, which
                        // builds support create data spanning the two horizontal elements; plain
                        // studs start from the picked stud.
                        _currentFrame.InitAdditionalManagerIfEmpty();
                        AdditionalVerticalCreateData verData = null;
                        if (addType == AdditionalElementType.SupportStudVertical)
                        {
                            pickedStartStud = GetCreateDataSupportStud(pickedStartStud, ref pickedStartPoint, ref verData);
                        }
                        else
                        {
                            verData = new(_currentFrame.AdditionalElementsManager.AdditionalVerElementSettings)
                            {
                                StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(),
                                    "-1-",
                                    pickedStartStud, StudType.INVALID)
                            };
                        }
                        // Unless the lock is measured from the frame's start or end, the direction
                        // from the selected element is preset to Right before the window opens.
                        if (!verData.Settings.LockToElementSettings.LockDirectionForm.IsFromStartOrEnd())
                        {
                            verData.Settings.LockToElementSettings.DirectionFromSelected = InsertDirection.Right;
                        }

                        // ok becomes true once the loop reaches its first copy, and only then does
                        // the finally below run the frame update. usedExternalElement records that
                        // a copy was measured from an element of another frame, which rules out
                        // the short update.
                        bool ok = false;
                        bool usedExternalElement = false;

                        try
                        {
                            if (LetUserModifyCreateData(verData, addType))
                            {
                                try
                                {
                                    // Progress is shown from here on; the inner finally hides it
                                    // on every exit, including the early returns in the loop.
                                    FramingUpdater.StartProgress(true);
                                    Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));


                                    // The same verData object becomes the frame's stored vertical
                                    // settings, so the values chosen now seed the next placement.
                                    _currentFrame.AdditionalElementsManager.AdditionalVerElementSettings = verData;

                                    // The template is numbered 1 and its lock distance is aligned
                                    // to its offset; FormCreateByNumber derives the values of each
                                    // copy from it.
                                    verData.NumberInGroup = 1;
                                    verData.Settings.LockToElementSettings.DistanceFromLock =
                                        verData.Settings.LockToElementSettings.Offset;




                                    string groupUid = Guid.NewGuid().ToString();
                                    verData.GroupUid = groupUid;
                                    for (int i = 0; i < verData.Number; i++)
                                    {
                                        // A new reference element is picked for a copy when there
                                        // is no start stud yet. When a plain stud is measured from
                                        // an external element, one is picked for every copy, so
                                        // each copy has its own reference.
                                        if (pickedStartStud == null || (verData.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal && addType == AdditionalElementType.Vertical))
                                        {
                                            // Support studs repeat both horizontal picks and
                                            // rebuild verData from them.
                                            if (addType == AdditionalElementType.SupportStudVertical)
                                            {
                                                PickStudFromCurrentFrame(out pickedStartPoint, out pickedStartStud, AdditionalElementType.SupportStudVertical);
                                                pickedStartStud = GetCreateDataSupportStud(pickedStartStud, ref pickedStartPoint, ref verData);
                                            }
                                            else if (verData.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedInternal)
                                            {
                                                PickStudFromCurrentFrame(out pickedStartPoint, out pickedStartStud, AdditionalElementType.Vertical);
                                                if (pickedStartStud != null)
                                                {
                                                    verData.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(), "-1-",
                                                    pickedStartStud, StudType.INVALID);
                                                }
                                                else
                                                {
                                                    // Returning here still runs both finally blocks, so
                                                    // progress is hidden and, if earlier copies were
                                                    // reached, the frame is updated.
                                                    return;
                                                }

                                            }
                                            else if (verData.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
                                            {
                                                // External references may come from any frame; the
                                                // pick is filtered by the current host's
                                                // bottom-to-top and normal directions.
                                                PickStudFromAnyFrame(out pickedStartPoint, out pickedStartStud, AdditionalElementType.Vertical);
                                                if (pickedStartStud != null)
                                                {
                                                    usedExternalElement = true;
                                                    verData.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(), "-1-",
                                                        pickedStartStud, StudType.INVALID);
                                                }
                                                else
                                                {
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // For any other lock form no element is picked, and
                                                // this fixed text is assigned as the start beam UID.
                                                verData.StartSegment.SegmentBeamUID = "FromStartEndOfFrame";
                                            }


                                        }

                                        // When the start beam belongs to a vertical segment of
                                        // this frame, the reference is also recorded by segment
                                        // UID; otherwise the segment UID already on StartSegment
                                        // is kept.
                                        VerticalFrameSegment startSegmentFromStart = _currentFrame.FindVerticalSegmentByBeamUid(verData.StartSegment.SegmentBeamUID);
                                        if (startSegmentFromStart != null)
                                        {
                                            verData.StartSegment.SegmentUID = startSegmentFromStart.UID;
                                        }

                                        if (!ok)
                                        {
                                            ok = true;
                                        }
                                        // Builds the copy for position i + 1, with its offset
                                        // shifted by the spacing.
                                        AdditionalVerticalCreateData addCreateData =
                                            FormCreateByNumber(verData, pickedStartStud, groupUid, i);

                                        // Support stud copies are created at once by a
                                        // VerticalSupportUpdater with the opening boxes. They are
                                        // kept in VerticalSupportStuds only when creation reports
                                        // success, and the frame is persisted either way.
                                        if (addCreateData is AdditionalVerticalAdditionalStudCreateData studData)
                                        {
                                            WallFramingManager manager = new WallFramingManager(
                                                _currentHostObject, _currentFrame.LayerInfo.MainLayer,
                                                _currentFrame.DefaultFrameInfo, _currentFrame);

                                            InitOpeningBoxes(manager);

                                            VerticalSupportUpdater updater = new(manager, _openingBoxes, _openingBoxesFromElements);

                                            if (updater.CreateUpdateSupportStud(addCreateData as AdditionalVerticalAdditionalStudCreateData, verData as AdditionalVerticalAdditionalStudCreateData))
                                            {
                                                _currentFrame.AdditionalElementsManager.VerticalSupportStuds.Add(addCreateData as AdditionalVerticalAdditionalStudCreateData);
                                            }
                                            _currentFrame.PersistOn(_currentHostObject, _currentFrame.LayerInfo.MainLayer);
                                        }
                                        else
                                        {
                                            // Plain stud copies are only recorded in the manager's
                                            // Vertical list and persisted; the frame update in the
                                            // finally below then acts on the recorded data.
                                            _currentFrame.AdditionalElementsManager.Vertical.Add(addCreateData);
                                            _currentFrame.PersistOn(_currentHostObject, _currentFrame.LayerInfo.MainLayer);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (Progress.IsShown)
                                    {
                                        Progress.Hide(true);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs even when the loop ended early or threw, as long as one copy
                            // was reached. With short updates enabled and no external reference,
                            // only the new group is refreshed and the frame is persisted.
                            // Otherwise a full frame update runs with a fresh manager.
                            if (ok)
                            {
                                if ((!usedExternalElement && GLOBAL_SETTINGS.UseShortUpdateWerePossible))
                                {
                                    FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(_currentHostObject,
                                        _currentFrame);
                                    // The template's runtime type chooses the single-group
                                    // updater. Both updaters receive the opening boxes from the
                                    // updater's frame manager and the boxes from elements.
                                    if (verData is AdditionalVerticalAdditionalStudCreateData additionalVerticalAdditionalStudCreateData)
                                    {
                                        new AdditionalVerticalSupportStudGroupUpdater(updater).UpdateSingleAdditionalVerticalSupportStudAdditionalElement(additionalVerticalAdditionalStudCreateData, updater._frameManager.GetOpeningBoxesNoHeightWidth(), updater.GetOpeningBoxesFromElements(true));
                                    }
                                    else
                                    {
                                        new AdditionalStudUpdater(updater._frameManager.FrameHost.Document).UpdateSingleAdditionalVerticalAdditionalElement(updater, verData, _currentFrame, updater._frameManager, updater._frameManager.GetOpeningBoxesNoHeightWidth(), updater.GetOpeningBoxesFromElements(true));
                                    }
                                    _currentFrame.PersistOn(_currentHostObject,
                                        _currentFrame.LayerInfo.MainLayer);
                                }
                                else
                                {
                                    WallFramingManager manager = new WallFramingManager(
                                                _currentHostObject, _currentFrame.LayerInfo.MainLayer,
                                                _currentFrame.DefaultFrameInfo, _currentFrame);
                                    new FramingUpdater(_currentHostObject, _currentFrame) { _frameManager = manager }.Update(_currentFrame);
                                }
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

        /// <summary>
        /// Loads the opening boxes once per creator. Later calls return early and keep the first
        /// result, whatever manager they are given.
        /// </summary>
        void InitOpeningBoxes(WallFramingManager framingManager)
        {
            if (_openingBoxes == null)
            {
                _openingBoxes = framingManager.GetOpeningBoxesNoHeightWidth();
            }
        }


        /// <summary>
        /// Builds the create data of one vertical copy from the group template. The copy has the
        /// template's runtime type (support stud or plain), its fields, the group UID and a 1-based
        /// number. Its offset is shifted by CalculateOffsetsVertical, and its start segment is
        /// built from pickedStartStud but carries the template's segment UID. pickedStartStud must
        /// be non-null because its location line is read.
        /// </summary>
        public static AdditionalVerticalCreateData FormCreateByNumber(AdditionalVerticalCreateData createData,
            FamilyInstance pickedStartStud, string groupUid, int i)
        {
            AdditionalVerticalCreateData data = new AdditionalVerticalCreateData();
            if (createData is AdditionalVerticalAdditionalStudCreateData)
            {
                data = new AdditionalVerticalAdditionalStudCreateData();
            }
            data.CopyFieldsFrom(createData);

            data.GroupUid = groupUid;
            data.NumberInGroup = i + 1;
            CalculateOffsetsVertical(createData, data);
            data.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(), "-1-",
                pickedStartStud, StudType.INVALID);
            data.StartSegment.SegmentUID = createData.StartSegment.SegmentUID;
            return data;
        }

        /// <summary>
        /// Returns the first array's offset as the distance from the measuring segment; if any link
        /// in the settings chain is null, the exception is caught and 0 is returned.
        /// </summary>
        private static double CalculateOffsetsHorizontalMainElement(
            NoggingSettings additionalHorElementSettings)
        {
            try
            {
                return additionalHorElementSettings.Settings.Array1.Offset;
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        /// <summary>
        /// Asks for the second horizontal element of a support stud, limited to the current frame,
        /// and hands both picks to the static overload. If the user picks nothing, the start stud,
        /// the point and createData come back unchanged.
        /// </summary>
        private FamilyInstance GetCreateDataSupportStud(FamilyInstance pickedStartStud, ref XYZ pickedStartPoint, ref AdditionalVerticalCreateData createData)
        {
            OnlyHorizontalStudSelectionFilter selection = new OnlyHorizontalStudSelectionFilter(_currentFrame);

            string caption = Localization.GetString("messageSelectHorizontalElement");

            StudSelectionManager.RunStudSelectionProcess startSelectingProcess =
                StudSelectionManager.GetSingleStud;

            FamilyInstance stud = startSelectingProcess(_uiDoc, _currentFrame, out XYZ pickedEndPoint, caption, selection);
            if (stud != null)
            {
                pickedStartStud = GetCreateDataSupportStud(pickedStartStud, ref pickedStartPoint, ref createData, stud, pickedEndPoint, _currentFrame, _doc);
            }

            return pickedStartStud;
        }

        /// <summary>
        /// Given two picked horizontal elements of one frame, builds support create data that runs
        /// from the lower one to the upper one. Both elements must resolve to horizontal studs of
        /// the frame; otherwise createData is left as passed. The value returned is the start
        /// element after ordering, and pickedStartPoint is updated by ref to match.
        /// </summary>
        public static FamilyInstance GetCreateDataSupportStud(FamilyInstance pickedStartStud, ref XYZ pickedStartPoint, ref AdditionalVerticalCreateData createData, FamilyInstance pickedEndPlate, XYZ pickedEndPoint, TotalFrame currentWallFrame, Document doc)
        {
            try
            {

                // startSegment belongs to pickedEndPlate and endSegment belongs to
                // pickedStartStud; each pair stays together through the swap and in the segments
                // built below.
                VerticalFrameSegment startSegment = currentWallFrame.FindAnyHorizontalStudByBeamUid(pickedEndPlate.UniqueId, doc);
                VerticalFrameSegment endSegment = currentWallFrame.FindAnyHorizontalStudByBeamUid(pickedStartStud.UniqueId, doc);
                if (startSegment != null && endSegment != null)
                {
                    // Orders the picks along the frame's bottom-to-top direction. When the
                    // comparer returns 1 for the start point against the end point, the points,
                    // elements and segments are swapped together, so the start is the lower pick.
                    // Example: with an upward direction, a start click at height 2.5 and an end
                    // click at 0.5 compare as 1 and are swapped.
                    XYZ_ByDirectionComparer comp = new XYZ_ByDirectionComparer(currentWallFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                    if (comp.Compare(pickedStartPoint, pickedEndPoint) == 1)
                    {
                        SwapUtills.Swap(ref pickedStartPoint, ref pickedEndPoint);
                        SwapUtills.Swap(ref pickedStartStud, ref pickedEndPlate);
                        SwapUtills.Swap(ref endSegment, ref startSegment);
                    }

                    // New data is seeded from the frame's stored vertical settings and replaces
                    // createData through the ref parameter, with one copy by default.
                    AdditionalVerticalAdditionalStudCreateData data = new AdditionalVerticalAdditionalStudCreateData(currentWallFrame.AdditionalElementsManager.AdditionalVerElementSettings);

                    data.StartSegment = new LineBeamAndSegmentUID(pickedStartStud.GetLocationCurveLineAsCopy(), endSegment.UID,
                        pickedStartStud, StudType.INVALID);


                    data.EndSegment = new LineBeamAndSegmentUID(pickedEndPlate.GetLocationCurveLineAsCopy(), startSegment.UID,
                        pickedEndPlate, StudType.INVALID);

                    data.Number = 1;
                    createData = data;



                }
            }
            catch
            {
                // ignored
            }

            return pickedStartStud;
        }

        /// <summary>
        /// Opens the nogging settings window on createData and returns true only when the dialog
        /// result is true. A cancelled window, a null result or any exception gives false. The
        /// action passed to ShowDialogModifyAdditional repeats the same Init call, so the window
        /// can initialise itself again with identical arguments.
        /// </summary>
        private bool LetUserModifyCreateData(AdditionalElementCreateData createData)
        {
            try
            {
                MainWindow form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                form.Init(createData, _currentFrame, _doc, 99,
                    DefaultSettingsUtilities.InitMaterialClassTypes(_doc),
                    FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration);
                // The cancel button is relabelled with the localized close caption.
                form.buttonCancel.Content = Localization.GetString("globalCaptionClose");
                form.SetTitle(title: _formCaption);
                form.ShowDialogModifyAdditional(() =>
                    {
                        form.Init(createData, _currentFrame, _doc, 99,
                            DefaultSettingsUtilities.InitMaterialClassTypes(_doc),
                            FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration);
                    }
                );
                if (form.DialogResult.HasValue)
                {
                    if (form.DialogResult.Value)
                    {
                        return form.DialogResult.Value;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Vertical counterpart with the same result rules. The window is initialised for the given
        /// element type in non-modify mode and is shown through ShowDialogModifySupportStud for
        /// every vertical type.
        /// </summary>
        private bool LetUserModifyCreateData(AdditionalVerticalCreateData createData,
            AdditionalElementType additionalElementType)
        {
            try
            {
                MainWindow form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);

                bool isModify = false;

                form.Init(createData, _currentFrame, _doc, 999, DefaultSettingsUtilities.InitMaterialClassTypes(_doc), isModify, additionalElementType, true);

                form.buttonCancel.Content = Localization.GetString("globalCaptionClose");
                form.SetTitle(title:_formCaption);
                form.ShowDialogModifySupportStud(() =>
                    {
                        form.Init(createData, _currentFrame, _doc, 999,
                            DefaultSettingsUtilities.InitMaterialClassTypes(_doc), isModify
                            , additionalElementType, true);
                    }
                );
                if (form.DialogResult.HasValue)
                {
                    if (form.DialogResult.Value)
                    {
                        return form.DialogResult.Value;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Prompts for one stud and fills the out values, which stay null when nothing suitable is
        /// picked. With no frame known yet, any vertical stud in the model may be picked, and its
        /// frame and host become current; otherwise the pick is limited to the current frame. The
        /// progress window is hidden during the pick and shown again afterwards if it was visible.
        /// </summary>
        private void
            PickStudFromCurrentFrame(out XYZ pickedPoint, out FamilyInstance pickedStud,
            AdditionalElementType pickOnlyOfType)
        {
            bool wasShowProgress = Progress.IsShown;
            if (wasShowProgress)
            {
                Progress.Hide(false);
            }
            pickedStud = null;
            pickedPoint = null;
            try
            {
                if (_currentHostObject == null || _currentFrame == null)
                {
                    ISelectionFilter selectionV =
                        new VerticalLocationLineSelectionFilter();
                    string stringV =
                        FramingLocalizationUtils.GetString("messageSelectVerticalStud");

                    if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.FromFramingFramework)
                    {
                        selectionV = new VerticalJoistOrStudLineSelectionFilter(_doc);
                    }
                    pickedStud = WallStudSelectionManager.GetSingleStud(_uiDoc, out pickedPoint, stringV,
                        selectionV);

                    _uiDoc.ClearSelection();

                    if (pickedStud != null)
                    {
                        TotalFrame frame =
                            ExtractFrameRelatedDataFromElement.GetFrameFromStud(pickedStud);
                        FramingHost hostFraming =
                            ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(pickedStud);
                        // A stud without both a frame and a framed host is discarded; only when
                        // both exist do they become the current pair.
                        if (hostFraming != null && frame != null)
                        {
                            _currentHostObject = hostFraming;
                            _currentFrame = frame;
                        }
                        else
                        {
                            pickedStud = null;
                        }

                        // Arc hosts are allowed only for horizontal noggings. For the vertical
                        // types the pick is discarded, while the frame and host already adopted
                        // stay set.
                        if (pickedStud != null && pickOnlyOfType != AdditionalElementType.Horizontal)
                        {
                            if (hostFraming.IsArc())
                            {
                                pickedStud = null;
                            }
                        }
                    }


                }
                else
                {
                    ISelectionFilter selectionV =
                        new OnlyVerticalStudSelectionFilter(_doc, _currentFrame);
                    string stringV =
                        FramingLocalizationUtils.GetString("messageSelectVerticalStud");
                    // Support studs pick horizontal elements of the current frame and get the
                    // matching prompt.
                    if (pickOnlyOfType == AdditionalElementType.SupportStudVertical)
                    {
                        selectionV = new OnlyHorizontalStudSelectionFilter(_currentFrame);

                        stringV = Localization.GetString("messageSelectHorizontalElement");
                    }

                    StudSelectionManager.RunStudSelectionProcess startSelectingProcess =
                        StudSelectionManager.GetSingleStud;

                    pickedStud = startSelectingProcess(_uiDoc, _currentFrame, out pickedPoint, stringV, selectionV);


                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Restores progress even when the pick threw, since the catch above swallows the
                // error.
                if (wasShowProgress)
                {
                    Progress.Show(false);
                }
            }
        }

        /// <summary>
        /// Prompts for a reference element in any frame, for the external lock mode; it needs
        /// _currentHostObject, whose directions configure the filter. The result is null when the
        /// picked element is not a FamilyInstance. There is no catch: an exception passes through
        /// the callers' finally blocks and ends in PlaceAdditionalElement's catch, after progress
        /// has been restored here.
        /// </summary>
        private void PickStudFromAnyFrame(out XYZ pickedPoint, out FamilyInstance pickedStud, AdditionalElementType pickOnlyOfType)
        {
            bool wasShowProgress = Progress.IsShown;
            if (wasShowProgress)
            {
                Progress.Hide();
            }

            try
            {
                ISelectionFilter selectionV =
                    ExternalElementSelectionFilter.GetFilter(_currentHostObject.Fv.BottomToTop,
                        _currentHostObject.Fv.Normal);
                pickedStud =
                    SelectionUtils.PromptUserToSelectInModel(_uiDoc, selectionFilter: selectionV,
                        prompt: FramingLocalizationUtils.GetString("messageSelectVerticalStud"),
                        pickedPoint: out pickedPoint) as FamilyInstance;
                _uiDoc.ClearSelection();
            }
            finally
            {
                if (wasShowProgress)
                {
                    Progress.Show(false);
                }
            }


        }

        /// <summary>
        /// Sets the offset of one horizontal copy from the group template. In a row situation every
        /// copy keeps the template offset; otherwise copy n sits at offset + spacing * (n - 1).
        /// Example: offset 400, spacing 600 and NumberInGroup 3 give 400 + 600 * 2 = 1600. The
        /// distance from the measuring segment is set to the same value, and an exception is
        /// swallowed.
        /// </summary>
        public static void CalculateOffsetsHorizontal(AdditionalElementCreateData mainGroupSegment,
            AdditionalElementCreateData currentSegment)
        {
            try
            {
                if (mainGroupSegment.IsRowSituation())
                {
                    currentSegment.NoggingSettings.Settings.Array1.Offset = mainGroupSegment.NoggingSettings.Settings.Array1.Offset;
                }
                else
                {
                    currentSegment.NoggingSettings.Settings.Array1.Offset =
                        mainGroupSegment.NoggingSettings.Settings.Array1.Offset +
                        (mainGroupSegment.NoggingSettings.Settings.Array1.Spacing) * (currentSegment.NumberInGroup - 1);
                }


                currentSegment.DistanceFromMeasureSegment = currentSegment.NoggingSettings.Settings.Array1.Offset;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Vertical copies always step linearly: copy n gets offset + (n - 1) * spacing for both
        /// Offset and DistanceFromLock. Example: offset 300, spacing 600 and NumberInGroup 3 give
        /// 1500. currentSegment must already carry its NumberInGroup.
        /// </summary>
        public static void CalculateOffsetsVertical(AdditionalVerticalCreateData mainGroupSegment,
            AdditionalVerticalCreateData currentSegment)
        {
            try
            {
                double offset = mainGroupSegment.Settings.LockToElementSettings.Offset +
                                ((currentSegment.NumberInGroup - 1) * (mainGroupSegment.Settings.LockToElementSettings.Spacing));
                currentSegment.Settings.LockToElementSettings.Offset = offset;
                currentSegment.Settings.LockToElementSettings.DistanceFromLock = offset;
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Deletes with a fresh selection prompt and no preselected studs.
        /// </summary>
        public static Result PromptToDeleteAdditionalElement(UIDocument uiDoc)
        {
            return PromptToDeleteAdditionalElementMultiSelect(uiDoc);
        }

        /// <summary>
        /// A single selection prompt accepts additional-element studs, braces or any stud. The same
        /// selection is then passed in turn to additional-element deletion, to restoration of
        /// deleted copied studs and to brace deletion. The result returned comes only from the
        /// brace step.
        /// </summary>
        public static Result DeleteAdditionalElementsOrBraceOrCopiedElements(UIDocument uiDoc)
        {
            ISelectionFilter additionalStudsSelectionFilter =
                new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false,
                    AdditionalElementType.Horizontal,
                    allowStudsnotInAdditional: true);
            BraceSelectionFilter braceSelectionFilter = new BraceSelectionFilter();
            ISelectionFilter logicalOrSelectionFilter =
                new LogicalOrSelectionFilter(new[]
                    { additionalStudsSelectionFilter, braceSelectionFilter, new StudSelectionFilter() });
            List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostAndStuds =
                WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, logicalOrSelectionFilter,
                    FramingLocalizationUtils.GetString("messageSelectStudInAdditional"), null, false, true);
            PromptToDeleteAdditionalElementMultiSelect(uiDoc, hostAndStuds);

            DeleteCopiedElementService.PromptToRestoreSelectedDeletedStuds(uiDoc, hostAndStuds);
            return
                MultiHostBracingService.PromptToDeleteBrace(uiDoc, hostAndStuds);
        }

        /// <summary>
        /// Deletes the additional elements behind the selected studs, using
        /// customHostsAndStudsWithFrames when it is supplied and prompting otherwise. Each stud is
        /// handed to AdditionalElementManager.PromtToDeleteAdditionalElement together with its
        /// frame and host. Returns Succeeded unless a frame update returns true; it also returns
        /// Succeeded when an exception is swallowed.
        /// </summary>
        public static Result PromptToDeleteAdditionalElementMultiSelect(UIDocument uiDoc,
            List<WallStudSelectionManager.FrameHostAndStudsWithFrame> customHostsAndStudsWithFrames = null)
        {
            Result result = Result.Succeeded;
            try
            {
                ISelectionFilter additionalStudsSelectionFilter =
                    new StudInAdditionalSelectionFilter(new StudSelectionFilter(), false,
                        AdditionalElementType.Horizontal,
                        allowStudsnotInAdditional: true);

                List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostAndStuds =
                    customHostsAndStudsWithFrames ??
                    WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, additionalStudsSelectionFilter,
                    FramingLocalizationUtils.GetString("messageSelectStudInAdditional"), null, false, true);

                uiDoc.ClearSelection();

                // shouldReset is true only for one host with one frame entry, however many studs
                // that entry holds. It is passed to every deletion, and when it is true the update
                // of each frame below is skipped. Example: studs picked in two walls give false,
                // so each frame is updated after its studs are processed.
                bool shouldReset = hostAndStuds.Count == 1 && hostAndStuds[0].StudsInFrames.Count == 1;

                foreach (WallStudSelectionManager.FrameHostAndStudsWithFrame frameHostAndStudsWithFrame in hostAndStuds)
                {
                    foreach (var studsInFrames in frameHostAndStudsWithFrame.StudsInFrames)
                    {
                        // Frame entries without studs are skipped.
                        if (studsInFrames.Item1.Any())
                        {
                            foreach (FamilyInstance frameStud in studsInFrames.Item1)
                            {
                                AdditionalElementManager.PromtToDeleteAdditionalElement(frameStud, shouldReset,
                                    studsInFrames.Item2, frameHostAndStudsWithFrame.FrameHost);
                            }

                            // Once a frame's studs are processed, that frame is updated; a true
                            // result from UpdateFrame returns Cancelled at once and leaves the
                            // remaining frames untouched.
                            if (!shouldReset)
                            {
                                if (FramingUpdater.GetUpdaterForFrame(frameHostAndStudsWithFrame.FrameHost,
                                            studsInFrames.Item2)
                                        .UpdateFrame(studsInFrames.Item2, true))
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }
    }
}
