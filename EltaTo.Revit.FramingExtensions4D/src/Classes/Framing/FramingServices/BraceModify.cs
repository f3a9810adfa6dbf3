using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Changes a placed brace or brace group of a frame: its settings are shown in the framing
    /// window and the brace or group is laid again with them when they are accepted.
    /// </summary>
    public static class BraceModify
    {
        /// <summary>
        /// The brace of the member picked, its own settings shown under the caption. Cancelled when
        /// no brace is picked or the window is not accepted.
        /// </summary>
        public static Result PromptToModifyBrace(UIDocument uiDoc, string caption)
        {
            WallAndFrames hostAndFrames = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance member,
                FramingLocalizationUtils.GetString("messageSelectStud"), new BraceSelectionFilter(), false);
            TotalFrame frame = hostAndFrames?.Frames[0];
            DiagonalFrameSegment brace = frame?.BracingManager?.GetBraceByBeamUid(member?.UniqueId);
            if (brace == null || !Accepted(caption, uiDoc.Document, (window, beamCache) =>
                    window.Init(brace.BracingSettings, frame, uiDoc.Document, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache)))
            {
                return Result.Cancelled;
            }

            ApplyBraceSettings(hostAndFrames.FrameHost, frame, brace);
            return Result.Succeeded;
        }

        /// <summary>
        /// The brace group one of whose members is picked, its settings shown under the caption.
        /// Cancelled when no group's member is picked or the window is not accepted.
        /// </summary>
        public static Result PromptToModifyBraceGroup(UIDocument uiDoc, string caption)
        {
            WallAndFrames hostAndFrames = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance member,
                FramingLocalizationUtils.GetString("messageSelectStud"), new CachedFramesFilterWithExistsInFramePredicate(BraceSelectionFilter.ExistInBraceGroup), false);
            TotalFrame frame = hostAndFrames?.Frames[0];
            BraceGroup group = frame?.FindBracingGroupSegmentByBeamUid(member?.UniqueId);
            if (group == null || !Accepted(caption, uiDoc.Document, (window, beamCache) =>
                    window.Init(group, frame, uiDoc.Document, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache, FormShowReason.ModifyInstanceConfiguration)))
            {
                return Result.Cancelled;
            }

            ApplyBraceGroupSettings(hostAndFrames.FrameHost, frame, group);
            return Result.Succeeded;
        }

        /// <summary>
        /// The brace laid again as its settings now say: its member takes the settings' type on the
        /// brace's line, its side and build in place; the frame is then framed again (and stored).
        /// </summary>
        public static void ApplyBraceSettings(FramingHost frameHost, TotalFrame frame, DiagonalFrameSegment brace)
        {
            Document doc = frameHost.Document;
            BracingInfo settings = brace.BracingSettings;
            FamilySymbol symbol = settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
            brace.BracingPossition = settings.AddToSide;
            foreach (FamilyInstance beam in brace.GetAllBeams(doc))
            {
                UtilsWallPlus.AssignLocationCurve(beam, brace.ProfileCurve.GetCurve(), symbol, brace.ProfileCurve.FramingBeamsMngr);
                BraceUpdater.SetLeftRightAndSideOffsetAndRotate(beam, brace, frame, beam.Symbol, settings);
                BeamCreator.SetBuildInPlace(beam, settings.BuildInPlace);
            }

            FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
        }

        /// <summary>
        /// The group laid again as its settings now say: its braces (and bridging) worked out anew
        /// between its members where they now stand, cut and marked; the frame is then stored and
        /// framed again.
        /// </summary>
        public static void ApplyBraceGroupSettings(FramingHost frameHost, TotalFrame frame, BraceGroup group)
        {
            Document doc = frameHost.Document;
            FamilySymbol commonVerticalType = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
            group.Boundary.Refresh(doc, frame.CommonWallFrameInfo.FrameV);
            var updater = new BraceGroupUpdater(frame, frameHost, commonVerticalType, true);
            updater.UpdateBraceGroup(group);
            updater.CutBraceGroup(group);
            frame.GetFrameMarker(frameHost).SetBraceGroupsMarks(frame);
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
        }

        /// <summary>
        /// Whether the user accepts the framing window, made for the settings to edit, under the caption.
        /// </summary>
        private static bool Accepted(string caption, Document doc, Action<MainWindow, BeamTypesCahce> init)
        {
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            init(window, DefaultSettingsUtilities.InitMaterialClassTypes(doc));
            window.SetTitle(caption);
            window.ShowDialog();
            return window.DialogResult == true;
        }
    }
}
