/*
 * Creates the bottom updater from the given frame data, replacing null split lists with empty ones
 * so the updater always receives lists. The opening boxes and the flange callback are passed on
 * unchanged, and isBottomPad selects the pad rather than the plates.
 */
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
/// <summary>
/// Builds the updater of a frame's bottom plates, or of its bottom pad.
/// </summary>
public static class BottomProfileUpdaterFactory
{
	public static BottomProfileUpdater Create(TotalFrame frame, WallFramingManager frameManager,
		List<OrientedXYZBox> openingBoxes,
		List<SegmentSplitInfo> neededTJoinSplits,
		List<SegmentSplitInfo> neededTopBottomPlateSplits,
		Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback,
		bool isBottomPad)
	{
		return new BottomProfileUpdater(frame, frameManager, openingBoxes, neededTJoinSplits ?? new List<SegmentSplitInfo>(),
			neededTopBottomPlateSplits ?? new List<SegmentSplitInfo>(), setMostLeftandRightFlangeCallback, isBottomPad);
	}
}
