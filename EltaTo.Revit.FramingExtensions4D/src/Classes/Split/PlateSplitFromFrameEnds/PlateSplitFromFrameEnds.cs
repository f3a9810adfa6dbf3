/*
 * Turns the plate split settings of a frame's end connections into split requests for its top and
 * bottom plates. The studs are listed once, in order from the frame start, and each end reads that
 * list from its own side. Every valid split entry of a plate picks the stud at its position and
 * yields a plane through that stud's start point, with the frame's left-to-right vector as its
 * normal. The only state is the framing manager passed in, which supplies the frame, the host
 * document and the direction vectors.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// The splits the ends of a frame ask of its top and bottom plates.
    /// </summary>
    public class PlateSplitFromFrameEnds
    {
        private readonly WallFramingManager _frameManager;

        public PlateSplitFromFrameEnds(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// For each end of the frame whose connection splits its top or bottom plate at the n-th
        /// stud counted from that end, a split of that plate through that stud, carrying the
        /// end's split data.
        /// </summary>
        public List<SegmentSplitInfo> ApplyFrameEndsSplitSettings()
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            var result = new List<SegmentSplitInfo>();
            // The tuple's first item is the segment. Entries without a profile curve are dropped
            // here, because the split plane needs the curve's start point.
            var studs = frame.GetStudAndAdditionalStudSegmentsSortedFromStart(doc, null).Select(x => x.Item1)
                .Where(x => x?.ProfileCurve != null).ToList();
            // A frame with no side segments gives an empty list.
            foreach (EndFrameSegment end in frame.SideSegments ?? new List<EndFrameSegment>())
            {
                var settings = end.ConnectionConfig?.PlatesSplitInfo;
                if (settings == null)
                {
                    continue;
                }

                bool fromLeft = end.Side == FrameSide.Left;
                // Any end that is not Left counts from the far end, so a reversed copy is made and
                // the shared list stays in start order for the next end.
                var fromEnd = fromLeft ? studs : Enumerable.Reverse(studs).ToList();
                AddSplits(result, settings.TopPlate, true, fromLeft, fromEnd);
                AddSplits(result, settings.BottomPlate, false, fromLeft, fromEnd);
            }

            return result;
        }

        private void AddSplits(List<SegmentSplitInfo> result, PlateSplitShortenSettings plate, bool top, bool fromLeft, List<VerticalFrameSegment> studsFromEnd)
        {
            foreach (FrameJoinSplitData data in (plate?.PlateSplitData ?? new List<FrameJoinSplitData>()).Where(x => x.HasSplitAndValidStudNumber()))
            {
                // Positions are 1-based and their sign is ignored: position 3 or -3 gives index 2,
                // the third stud from this end.
                int index = System.Math.Abs(data.SplitAtStudPossition) - 1;
                // A position past the last stud gives no split; for example, position 5 with four
                // studs is skipped.
                if (index >= studsFromEnd.Count)
                {
                    continue;
                }

                VerticalFrameSegment stud = studsFromEnd[index];
                var split = new SegmentSplitInfo
                {
                    SplitPlane = new FrameDatumPlane(_frameManager.FrameHost,
                        Plane.CreateByNormalAndOrigin(_frameManager.FramesVectors.LeftToRight, stud.ProfileCurve.GetStartPoint())),
                    SplitReason = SplitReasons.TopBottomPlateSplit,
                    SplitPlateType = SplitPlateTypes.OneWithNumber
                };
                // Each split marks exactly one plate: a top split sets SplitTop and clears
                // SplitBottom, and a bottom split does the reverse.
                split.Settings[SettingsConstants.SplitTop] = top;
                split.Settings[SettingsConstants.SplitBottom] = !top;
                split.Settings[SettingsConstants.SplitIsFromLeftWallEnd] = fromLeft;
                split.Settings[SettingsConstants.SplitingStudUID] = stud.UID;
                // The whole split entry of the end travels with the split under its own settings
                // key.
                split.SetSerializedSetting(SettingsConstants.SplitFromFrameEndSettings, data);
                result.Add(split);
            }
        }
    }
}
