/*
 * Splits every stud of one frame at the maximum timber length in a single pass, and can rebuild
 * the frame afterwards. The constructor creates one StudSplitter bound to the frame and to the
 * document of its host. Split feeds that splitter each vertical segment of the frame, together
 * with settings read from the frame's tool settings, and then optionally runs the framing updater.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;

public class AllFrameStudSplitter
{
    private readonly StudSplitter _splitter;
    private readonly TotalFrame _frame;
    private readonly FramingHost _frameHost;
    private readonly bool _updateFrameAfterSplit;

    public AllFrameStudSplitter(TotalFrame frame, FramingHost frameHost, bool updateFrameAfterSplit)
    {
        _updateFrameAfterSplit = updateFrameAfterSplit;
        _frameHost = frameHost;
        _frame = frame;
        _splitter = new StudSplitter(frame, _frameHost.Document);
    }

    /// <summary>
    /// Returns false whenever the constructor's update flag is false, even after splits were added;
    /// otherwise it returns the updater's result. The &amp;&amp; short-circuit skips the update
    /// entirely in that case.
    /// </summary>
    public bool Split()
    {
        foreach (var stud in GetStudsToSplit())
        {
            _splitter.AddStudToSplitStuds(stud, GetSplitSettings());
        }

        return _updateFrameAfterSplit && UpdaterAfterAddingSplits();
    }

    private bool UpdaterAfterAddingSplits()
    {
        return FramingUpdater.GetUpdaterForFrame(_frameHost, _frame).UpdateFrame(this._frame, true, null,false,null,false);
    }

    private IEnumerable<VerticalFrameSegment> GetStudsToSplit()
    {
        return _frame.GetSegments(_frameHost.Document, true, true, true);
    }

    /// <summary>
    /// A new settings object is built for each stud. Splits are arrayed from the bottom, and both
    /// the offset and the spacing are set to the maximum timber length. MinimalDistanceOfLastSplit
    /// and Gap come from the same tool settings.
    /// </summary>
    private StudSplitSettings GetSplitSettings()
    {
        return new StudSplitSettings
        {
            ArrayDirection = ArrayFromTopBottom.FromBottom,
            MinimalDistanceOfLastSplit = _frame.CommonWallFrameInfo.ToolsSettings.MinimumLegthOfTimberSplit,
            Number = 200,
            Offset = _frame.CommonWallFrameInfo.ToolsSettings.MaximumLegthOfTimber.Value,
            OffsetFromSelectedElement = 0,
            Spacing = _frame.CommonWallFrameInfo.ToolsSettings.MaximumLegthOfTimber.Value,
            Gap = _frame.CommonWallFrameInfo.ToolsSettings.SplitStudGap,
            SplitBySlope = false
        };
    }
}
