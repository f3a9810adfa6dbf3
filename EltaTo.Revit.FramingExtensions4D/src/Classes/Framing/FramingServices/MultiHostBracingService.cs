using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Brace commands over the members picked on several hosts.
/// </summary>
public static class MultiHostBracingService
{
    /// <summary>
    /// Deletes the braces among the members picked, frame by frame: their beams leave the model,
    /// the braces leave the frame's bracing, and each frame that lost one is framed again.
    /// Members that are no brace are left alone; Cancelled only when the user stopped an update.
    /// </summary>
    public static Result PromptToDeleteBrace(UIDocument uiDoc, List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostsAndStuds)
    {
        return DeleteFromFrames(hostsAndStuds, (frame, uid) => frame.BracingManager?.GetBraceByBeamUid(uid), (frame, brace) =>
        {
            brace.RemoveAllBeams(uiDoc.Document);
            frame.BracingManager.Braces.Remove(brace);
        });
    }

    /// <summary>
    /// Deletes the brace groups one of whose members is picked, as the braces are deleted: all the
    /// group's members leave the model and the group leaves the frame's brace groups.
    /// </summary>
    public static Result PromptToDeleteBraceGroup(UIDocument uiDoc, List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostsAndStuds)
    {
        return DeleteFromFrames(hostsAndStuds, (frame, uid) => frame.FindBracingGroupSegmentByBeamUid(uid), (frame, group) =>
        {
            group.RemoveAllBeams(uiDoc.Document);
            frame.BracingGroupManager.Groups.Remove(group);
        });
    }

    /// <summary>
    /// Deletes what each frame holds of the members picked (each thing once) and frames again each
    /// frame that lost something; Cancelled when the user stopped an update.
    /// </summary>
    private static Result DeleteFromFrames<T>(List<WallStudSelectionManager.FrameHostAndStudsWithFrame> hostsAndStuds, Func<TotalFrame, string, T> find,
        Action<TotalFrame, T> delete) where T : class
    {
        foreach (WallStudSelectionManager.FrameHostAndStudsWithFrame hostAndStuds in hostsAndStuds ?? new List<WallStudSelectionManager.FrameHostAndStudsWithFrame>())
        {
            foreach (var studsInFrame in hostAndStuds.StudsInFrames)
            {
                TotalFrame frame = studsInFrame.Item2;
                List<T> found = frame == null
                    ? new List<T>()
                    : studsInFrame.Item1.Select(x => find(frame, x.UniqueId)).Where(x => x != null).Distinct().ToList();
                if (!found.Any())
                {
                    continue;
                }

                found.ForEach(x => delete(frame, x));
                if (FramingUpdater.GetUpdaterForFrame(hostAndStuds.FrameHost, frame).UpdateFrame(frame, true))
                {
                    return Result.Cancelled;
                }
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Adds a brace between two members of a frame: the member picked first (at the point picked on
    /// it) and the one the brace then asks for, with the frame's bracing settings, to the side given
    /// (without one, the side the settings name). A brace that is not continuous is cut by the
    /// members it crosses instead of cutting them. Cancelled when the first pick is no member of a
    /// frame.
    /// </summary>
    public static Result PromptToAddBrace(UIDocument uiDoc, BraceAddPossiton? side = null, bool continuous = true)
    {
        WallAndFrames hostAndFrames = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance stud, out XYZ point, false,
            FramingLocalizationUtils.GetString("messageSelectStudOrPlate"));
        if (hostAndFrames == null || stud == null)
        {
            return Result.Cancelled;
        }

        TotalFrame frame = hostAndFrames.Frames[0];
        frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
        BracingInfo settings = frame.BracingManager.BracingSettings;
        if (!continuous)
        {
            settings = settings.CloneXML();
            settings.CutType = BridgingCutType.OtherElementsCutsBridgingElement;
        }

        return BraceUtils.AddBrace(uiDoc, hostAndFrames, stud, point, out _, out _, side ?? settings.AddToSide, settings);
    }
}
