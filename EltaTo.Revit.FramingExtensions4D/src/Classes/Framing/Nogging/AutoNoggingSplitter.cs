using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Splits the noggings of a frame, for the frame manager of the frame whose noggings are
    /// created or updated: the noggings of its rows are split into pieces no longer than the
    /// longest timber, and each nogging is laid as pieces between the splits stored for it.
    /// </summary>
    public class AutoNoggingSplitter
    {
        private readonly WallFramingManager _frameManager;

        public AutoNoggingSplitter(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Replaces the frame's earlier automatic nogging splits with new ones, one longest timber
        /// apart from each nogging's start as the plates are split, and updates the frame when a
        /// split changed. Returns true when the user stopped the update.
        /// </summary>
        public bool AutoSplitAndUpdate(bool startNewProgress)
        {
            TotalFrame frame = _frameManager.Frame;
            frame.SplitsOfFrame ??= new FrameSplits();
            int removed = frame.SplitsOfFrame.Splits.RemoveAll(x => x.GetSettingBool(SettingsConstants.SplitReasonIsAutoNoggingSplit));
            var settings = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings, false);
            var rows = frame.NoggingManagers?.Managers ?? new List<NoggingsManager>();
            var splits = new List<SegmentSplitInfo>();
            for (int row = 0; row < rows.Count && settings.MaximumPlateLength > 0; row++)
            {
                List<HorizontalFrameSegment> noggings = rows[row].GetAllSegments();
                for (int number = 0; number < noggings.Count; number++)
                {
                    if (!(noggings[number].ProfileCurve?.GetCurve() is Line line))
                    {
                        continue;
                    }

                    foreach (double position in settings.GetSplitPositions(line.Length))
                    {
                        SegmentSplitInfo split = NoggingSplitManager.NewSplit(_frameManager.FrameHost, row, number, line, position);
                        split.Settings[SettingsConstants.SplitReasonIsAutoNoggingSplit] = true;
                        splits.Add(split);
                    }
                }
            }

            frame.SplitsOfFrame.Splits.AddRange(splits);
            if (removed == 0 && splits.Count == 0)
            {
                return false;
            }

            FramingUpdater.GetUpdaterForFrame(_frameManager.FrameHost, frame).UpdateFrame(frame, startNewProgress, null, false, null, false);
            return EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser;
        }

        /// <summary>
        /// The nogging of the row (by its number there) laid along the line in the member of the
        /// nogging laid in its place before: whole, or as pieces between the splits the frame
        /// stores for it, the whole nogging then deleted.
        /// </summary>
        internal FramingBeam PlaceOrMove(NoggingsManager row, int number, FramingBeam previous, Line line, FamilySymbol symbol)
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            List<SegmentSplitInfo> splits = NoggingSplitManager.GetSplits(_frameManager.FrameHost, frame,
                frame.NoggingManagers.Managers.IndexOf(row), number, line);
            FramingBeam member = previous ?? new FramingBeam();
            if (!SplitPlateUtilities.SetPieces(doc, member, line, splits, 0))
            {
                return OpeningUpdater.PlaceOrMove(previous, line, symbol, doc, frame, _frameManager, string.Empty);
            }

            DocumentUtils.DeleteElement(member.GetBeam(doc));
            foreach (FramingBeam piece in member.SplittedBeams)
            {
                piece.Initalize(OpeningUpdater.PlaceOrMove(piece, piece.LocationCurve.GetLine(), symbol, doc, frame, _frameManager, string.Empty).GetBeam(doc));
            }

            return member;
        }
    }
}
