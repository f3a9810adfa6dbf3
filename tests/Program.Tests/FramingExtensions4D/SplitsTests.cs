/*
 * Checks where studs are cut and how plate splits counted from the right end get their
 * lengthening. StudCuts builds a wall 10 long and 9 tall with a single stud line at x = 2 from z =
 * 0 to 9, a frame with a split gap of 0.1, and settings with offset 3 and spacing 2, then returns
 * the heights of the cuts.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Studs and plates split at the positions their settings give.</summary>
    public class SplitsTests
    {
        private readonly Document doc = new Document();

        private List<double> StudCuts(int number, double minimalDistanceOfLastSplit)
        {
            var wall = Wall(doc, WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs"))), XYZ.Zero, new XYZ(10, 0, 0), 9);
            var studLine = Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 0, 9));
            var segment = new VerticalFrameSegment(studLine);
            // The segment's profile curve holds one framing beam placed on the stud line.
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(new FamilyInstance(doc) { Location = new LocationCurve(studLine) }));
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { FrameV = new FrameVectors(wall), ToolsSettings = new ToolSettings { SplitStudGap = 0.1 } } };
            var settings = new StudSplitSettings { Number = number, Offset = 3, Spacing = 2, MinimalDistanceOfLastSplit = minimalDistanceOfLastSplit };

            // The cuts are made on the plane through the origin with normal Y, which holds the
            // wall line.
            var cuts = new StudSplitter(frame, doc).GenerateVirtualPerpendicularLinesToSplitStud(segment, settings,
                Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero), new StudSplitInstance { SplitSettings = settings });

            // Every cut must run horizontally along X, in either sense.
            Assert.All(cuts, c => Assert.True(((Line)c.C).Direction.IsAlmostEqualTo(XYZ.BasisX) || ((Line)c.C).Direction.IsAlmostEqualTo(-XYZ.BasisX)));
            // Each cut is reduced to the height of its midpoint, rounded to six places so exact
            // comparisons hold, and sorted upward.
            return cuts.Select(c => System.Math.Round(c.C.Evaluate(0.5, true).Z, 6)).OrderBy(z => z).ToList();
        }

        [Fact]
        public void A_stud_is_cut_across_at_the_offset_and_then_each_spacing_past_half_the_gap()
        {
            // 3.05 is the offset of 3 plus half the gap, 0.05; 5.15 lies 2.1 higher, which is the
            // spacing plus the whole gap.
            Assert.Equal(new[] { 3.05, 5.15 }, StudCuts(2, 1));
        }

        [Fact]
        public void Cuts_past_the_stud_are_dropped_and_a_last_cut_too_near_the_end_is_moved_back()
        {
            // Steps of 2.1 would give 7.25 and 9.35. The cut at 9.35 lies past the stud's top at 9
            // and is dropped. The cut at 7.25 would leave 1.75, under the minimum of 2, so the
            // last cut sits at 6.95, which is 9 − 2 − 0.05.
            Assert.Equal(new[] { 3.05, 5.15, 6.95 }, StudCuts(4, 2));
        }

        [Fact]
        public void A_plate_split_counted_from_the_right_end_takes_the_lengthening_mirrored()
        {
            var settings = new AutoSplitSettings { LengthenData = new AutoSplitPlateData { LengthenStart = 0.2, LengthenEnd = 0.5, LengthenEnds = LengthenEndType.Start } };
            var fromLeft = new SegmentSplitInfo();
            var fromRight = new SegmentSplitInfo();
            // Only the second split is marked as counted from the right end; the first keeps its
            // default.
            fromRight.Settings[SettingsConstants.SplitIsFromLeftWallEnd] = false;

            var splits = AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits(settings, new List<SegmentSplitInfo> { fromLeft, fromRight });

            // Both splits are marked as made by the automatic plate split.
            Assert.All(splits, s => Assert.True(s.GetSettingBool(SettingsConstants.SplitReasonIsAutoPlateSplit)));
            var left = splits[0].GetSplitLengtheningData();
            var right = splits[1].GetSplitLengtheningData();
            Assert.Equal((0.2, 0.5, LengthenEndType.Start), (left.LengthenStart, left.LengthenEnd, left.LengthenEnds));
            // When mirrored, start and end swap and change sign, so 0.2 and 0.5 become −0.5 and
            // −0.2, and the Start end becomes End.
            Assert.Equal((-0.5, -0.2, LengthenEndType.End), (right.LengthenStart, right.LengthenEnd, right.LengthenEnds));
        }
    }
}
