/*
 * Creates and removes user-chosen splits of top and bottom plates, including top cover and bottom
 * pad plates. PromptToSplitTopBottomPlate asks for a stud and then a plate and passes them to
 * Split. Split finds the plate's profile segment, adds a SegmentSplitInfo at the stud's position
 * to the frame's split list and reruns the framing updater. PromtToDeleteSplits removes plate and
 * nogging splits from each frame of the selected hosts. The frame's SplitsOfFrame list is the
 * shared state: splits added to it or removed from it take effect only through the UpdateFrame
 * calls that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split;

public class TopBottomPlateSplitManager
{
    /// <summary>
    /// Does nothing when frame, stud or plate is null, or when the plate is in none of the frame's
    /// top, bottom, top pad or bottom pad segments. Exceptions are swallowed, so a failure after
    /// AddRange can leave splits stored without the update having run.
    /// </summary>
    public void Split(FramingHost frameHost, TotalFrame frame, FamilyInstance stud,
                                  FamilyInstance plate)
    {
        try
        {
            if (frame != null && plate != null && stud != null)
            {
                int plateCountOffset = 0;
                StudType studType;
                var segment = GetSegment(frame, plate, ref plateCountOffset, out studType);

                if (segment != null)
                {
                    var studLine = stud.GetLocationCurveLineAsCopy();
                    SegmentSplitInfo segmentSplitInfo = new SegmentSplitInfo();
                    segmentSplitInfo.SplitPlateType = SplitPlateTypes.OneWithNumber;
                    segmentSplitInfo.SplitReason = SplitReasons.TopBottomPlateSplit;
                    // The split plane is built from the frame's start-to-end direction and the
                    // first end point of the stud's location line.
                    segmentSplitInfo.SplitPlane = new FrameDatumPlane(frameHost,
                        PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        CurveUtils.GetEndPoint(studLine, 0)));

                    if (segment is BottomProfileSegment)
                    {
                        segmentSplitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                    }
                    else
                    {
                        segmentSplitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                    }

                    // The UID of the splitting stud and the plate number tie the split to one
                    // plate beam of the segment.
                    segmentSplitInfo.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);
                    // This is the index of the framing beam whose own or split beams include the
                    // picked plate, shifted by plateCountOffset for cover and pad plates. For
                    // example, with two top plates the first top cover beam gets 0 + 2 = 2.
                    int plateNumber = segment.ProfileCurve.FramingBeamsMngr.FramingBeams
                        .FindIndex(x=>x.GetBeamAndSplittedBeams(frameHost.Document, true).Any(y=>y.Id==plate.Id))+plateCountOffset;
                    segmentSplitInfo.Settings.Add(SettingsConstants.PlateNumber, plateNumber);

                    // The settings record whether the segment is a top cover or bottom pad, and
                    // SplitFromEndPoint is set to 0 before the split is extended.
                    AutoSplitSettings autoSplitSettings = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings,StudTypeUtilities.IsTopCoverOrBottomPad(studType));
                    autoSplitSettings.SplitFromEndPoint = 0;
                    segmentSplitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
                    // The single split goes to AutoPlateSplitter, and the list it returns,
                    // including any mirrored splits, is what gets stored on the frame.
                    List<SegmentSplitInfo> splits = AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits(autoSplitSettings, new List<SegmentSplitInfo>() { segmentSplitInfo });

                    frame.SplitsOfFrame.Splits.AddRange(splits);
                    FramingUpdater updater = new FramingUpdater(frameHost, frame);
                                       
                    // A short update matched to the segment kind and stud type runs first, and
                    // then the full frame update.
                    if (segment is BottomProfileSegment)
                    {
                        if (studType == StudType.BottomPad)
                        {
                            updater.ShortBottomPadUpdate(frame, true);
                        }
                        else
                        {
                            updater.ShortBottomPlatesUpdate(frame, true);
                        }
                    }
                    else
                    {
                        if (studType == StudType.TopCover)
                        {
                            updater.ShortTopCoverPlatesUpdate(frame, true);
                        }
                        else
                        {
                            updater.ShortTopPlatesUpdate(frame, true);
                        }
                    }

                    updater.UpdateFrame(frame, true, null, false, null, false);
                }
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Segments are tried in a fixed order: top, bottom, top pad, bottom pad. The first match wins.
    /// studType stays TopStud when nothing matches, but the null result makes the caller skip the
    /// split. plateCountOffset changes only for pad and cover segments, where it becomes the plate
    /// count of the associated top or bottom plate segment.
    /// </summary>
    private static ProfileSegment GetSegment(TotalFrame frame,
                                           FamilyInstance plate,
                                           ref int plateCountOffset,
                                           out StudType studType)
    {
        studType = StudType.INVALID;
        ProfileSegment topSegment = frame.FindTopProfileSegmentByBeamUid(plate.UniqueId);
        

        ProfileSegment bottomSegment = frame.FindBottomProfileSegmentByBeamUid(plate.UniqueId);

        ProfileSegment topPadSegment = frame.FindTopPadSegmentByBeamUid(plate.UniqueId);

        ProfileSegment bottomPadSegment = frame.FindBottomPadSegmentByBeamUid(plate.UniqueId);
        //Find segment
        ProfileSegment plateSegment = topSegment;
        studType = StudType.TopStud;
        if (plateSegment == null && bottomSegment != null)
        {
            plateSegment = bottomSegment;
            studType = StudType.BottomStud;
        }
        if (plateSegment == null && topPadSegment != null)
        {
            plateSegment = topPadSegment;
            plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, topPadSegment, StudType.TopCover), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.TopCover));
            studType = StudType.TopCover;
        }
        if (plateSegment == null && bottomPadSegment != null)
        {
            plateSegment = bottomPadSegment;
            plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, bottomPadSegment, StudType.BottomPad), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.BottomPad));
            studType = StudType.BottomPad;
        }
        return plateSegment;
    }

    /// <summary>
    /// Removes every top/bottom plate split from each frame of the selected non-arc hosts and
    /// resets the plate lengthening values. It returns Succeeded when at least one frame updates,
    /// after every frame has been processed; an update that is stopped ends it as Cancelled.
    /// </summary>
    public static Result PromtToDeleteSplits(UIDocument uiDoc, bool deleteNoggingSplits = true)
    {

        // Hosts come from the selected studs or hosts.
        var hosts = Selection.FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true, null);
        bool anyUpdated = false;
        if (hosts.Any())
        {
            foreach (var host in hosts)
            {
                // Arc hosts are skipped entirely.
                if (!host.IsArc())
                {
                    foreach (var frame in host.Frames)
                    {
                        // Nogging splits are removed first. Their result seeds changesMade, so a
                        // frame with only nogging splits still gets updated.
                        bool changesMade = EltaTo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit.NoggingSplitManager.DeleteNoggingSplits(frame);                                                
                        
                        

                        // Once a split list exists the frame counts as changed, even if it held no
                        // top or bottom plate split.
                        if (frame.SplitsOfFrame?.Splits != null)
                        {
                            changesMade = true;
                            frame.SplitsOfFrame.Splits
                                .RemoveAll(split => split.SplitReason == SplitReasons.TopBottomPlateSplit);
                            // Every top and bottom plate beam gets both lengthening parameters
                            // reset to 0; these are the parameters AutoSplitPlateData.SetToElement
                            // writes for plate splits.
                            var bottomPlates = frame.GetAllBottomPlateBeams(uiDoc.Document, true);
                            bottomPlates.ForEach(x =>
                                ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                            bottomPlates.ForEach(x =>
                                ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                            var topPlates = frame.GetAllTopPlateBeams(uiDoc.Document, true);
                            topPlates.ForEach(x =>
                                ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                            topPlates.ForEach(x =>
                                ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                            // The document is regenerated after the parameter reset and before the
                            // frame update.
                            DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
                        }

                        if (changesMade)
                        {
                            var updater = FramingUpdater.GetUpdaterForFrame(host.FrameHost, frame);
                            // Progress is started before each frame update.
                            FramingUpdater.StartProgress(true);
                            if (updater.UpdateFrame(frame, true, null, false, null, false))
                            {
                                return Result.Cancelled;
                            }
                            anyUpdated = true;
                        }
                    }
                }
            }
        }

        return anyUpdated ? Result.Succeeded : Result.Cancelled;
    }

    /// <summary>
    /// Picks a stud in the active view, then a plate of the same host, and splits the plate at the
    /// stud. Arc hosts and cancelled picks do nothing. If the stud's frame has no main layer, the
    /// host is passed to FrameHostStructureChanged and Succeeded is returned without a split. Every
    /// other path, a finished split included, returns Cancelled.
    /// </summary>
    public static Result PromptToSplitTopBottomPlate(UIDocument uiDoc)
    {
        try
        {
            ISelectionFilter studFilter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);
            FamilyInstance stud = null;
            var hostAndFrame =
                Selection.WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out stud,
                 FramingLocalizationUtils.GetString("messagePickStudForPlateSplit"), studFilter, true, activeViewOnly:true);

            SelectionUtils.ClearSelection(uiDoc);

            if (hostAndFrame != null && !hostAndFrame.IsArc())
            {
                if (hostAndFrame.GetFrameOfElement(stud.UniqueId).LayerInfo.MainLayer == null)
                {
                    EltaTo.Revit.FramingExtensions4D.Classes.Actions.FrameActionUtils.FrameHostStructureChanged(hostAndFrame.FrameHost);
                    return Result.Succeeded;
                }
                GLOBAL_STATE.SetFrameHostType(hostAndFrame);
                XYZ xyz;
                // The filter limits picking to the top and bottom plates of this host's frames.
                var plate = Selection.StudSelectionManager.GetSingleStud(
                    uiDoc, hostAndFrame.Frames, out xyz,
                    FramingLocalizationUtils.GetString("messageSelectTopBottomPlateForSplit"), new OnlyTopBottomPlateSelectionFilter(hostAndFrame.Frames));

                if (plate != null)
                {
                    // The frame is found from the plate's UID, because the host can hold several
                    // frames.
                    var frame = hostAndFrame.GetFrameOfElement(plate.UniqueId);

                    TopBottomPlateSplitManager splitter = new TopBottomPlateSplitManager();
                    splitter.Split(hostAndFrame.FrameHost, frame, stud, plate);
                }
            }
        }
        catch
        {
        }
        return Result.Cancelled;
    }
}
