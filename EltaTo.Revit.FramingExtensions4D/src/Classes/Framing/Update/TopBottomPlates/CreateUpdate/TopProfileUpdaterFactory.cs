using System;
using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The updater of the top plates (or of the top cover) of the frame its frame manager frames.
    /// </summary>
    public static class TopProfileUpdaterFactory
    {
        public static TopProfileUpdater Create(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits, Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback, bool isTopCover)
        {
            return new TopProfileUpdater(frameManager.Frame, frameManager, openingBoxes, neededTJoinSplits, neededTopBottomPlateSplits,
                setMostLeftandRightFlangeCallback, isTopCover);
        }
    }
}
