/*
 * Checks where StudsCalculatorFactory places the studs of a wall 10 long and 8 high, between end
 * studs at 0 and 10. The Studs helper builds the wall, a TotalFrame with the spacing rule and any
 * openings, and a WallFramingManager. It asks the calculator for the left and right stud groups
 * and returns each group's stud positions along X. Left groups are laid from the left end or from
 * openings, and right groups are laid from the right end or from an opening's right side. For
 * these numbers, studs laid from both ends stop before passing the middle.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// A wall framed: its studs laid by the frame's spacing rule between its end studs.
    /// </summary>
    public class StudsLayoutTests
    {
        /// <summary>
        /// An end stud is a vertical line at x running from z 0 to 8, marked as the left or right
        /// end.
        /// </summary>
        private static EndFrameSegment EndStud(double x, FrameSide side)
        {
            var end = new EndFrameSegment { Side = side };
            end.ProfileCurve.SetCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 0, 8)));
            return end;
        }

        /// <summary>The places along the wall of the left and right studs of a wall 10 long, 8 high.</summary>
        private static (double[] Left, double[] Right) Studs(SpacingType spacingType, double spacing, double firstFromLeft = 0,
            StudsBetweenOpeningOptions fromOpenings = null, params (double From, double To)[] openings)
        {
            // A fresh document per call keeps walls and frames from earlier calls out of the
            // layout.
            var doc = new Document();
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // DGL1 takes firstFromLeft; with 0 the first stud falls one spacing from the left end.
            var frame = new TotalFrame
            {
                DefaultFrameInfo = new DefaultFrameInfo(),
                CommonWallFrameInfo = { StudSpacingType = spacingType, Spacing = spacing, DGL1 = firstFromLeft },
                SideSegments = { EndStud(0, FrameSide.Left), EndStud(10, FrameSide.Right) }
            };
            var host = new FramingHost(wall);
            frame.CommonWallFrameInfo.SetFromHost(host, null);
            frame.CommonWallFrameInfo.ToolsSettings.StudsBetweenOpenings = fromOpenings;
            foreach (var (from, to) in openings)
            {
                // Each opening is a rectangle from x from to x to, between heights 2 and 5. Its
                // four edges are given as separate curve lists: bottom, left side, right side and
                // top.
                XYZ a = new XYZ(from, 0, 2), b = new XYZ(to, 0, 2), c = new XYZ(to, 0, 5), d = new XYZ(from, 0, 5);
                frame.FrameOpenings.Add(new FrameOpening
                {
                    OpeningInfo = new FrameOpeningInfo
                    {
                        ProfileOfOpening = new ProfileCurveModel(new List<Curve> { Line.CreateBound(a, b) }, new List<Curve> { Line.CreateBound(a, d) },
                            new List<Curve> { Line.CreateBound(b, c) }, new List<Curve> { Line.CreateBound(d, c) })
                    }
                });
            }

            var manager = new WallFramingManager(host, HostObjectProfileUtilities.GetAllLayers(type)[0], null, frame);

            // Positions are rounded to 6 decimals so floating-point noise does not break exact
            // comparisons. They are kept in the order each group lists them, so a right group
            // reads from 7 down to 1.
            StudsCalculatorFactory.Create(manager).GetLeftRightStudGroups(out var left, out var right);
            double[] Places(VerticalFrameSegmentGroup group) =>
                group.Segments.Select(s => System.Math.Round(s.ProfileCurve.GetStartPoint().X, 6)).ToArray();
            return (Places(left), Places(right));
        }

        [Fact]
        public void AWallsStudsStandAtTheConfiguredSpacingFromItsLeftEnd()
        {
            // From the left every 2: 2, 4, 6, 8. The next one, at 10, would land on the end stud
            // and is not added.
            var studs = Studs(SpacingType.Start, 2);

            Assert.Equal(new[] { 2.0, 4, 6, 8 }, studs.Left);
            Assert.Empty(studs.Right);
        }

        [Fact]
        public void TheFirstStudTakesItsOwnDistanceAndStudsFromTheRightOrFromBothEndsStopShortOfEachOther()
        {
            // From the right every 3: 10 - 3 = 7, then 4 and 1. With Both, 3 and 7 are placed, but
            // the next steps (6 and 4) would pass the middle at 5.
            Assert.Equal(new[] { 1.0, 4, 7 }, Studs(SpacingType.Start, 3, 1).Left);
            Assert.Equal(new[] { 7.0, 4, 1 }, Studs(SpacingType.End, 3).Right);

            var both = Studs(SpacingType.Both, 3);
            Assert.Equal(new[] { 3.0 }, both.Left);
            Assert.Equal(new[] { 7.0 }, both.Right);
        }

        [Fact]
        public void StudsLaidFromOpeningsRunFromEachOpeningsRightSideOrFromBothSidesToTheMiddleBetweenThem()
        {
            // Openings span 2 to 3 and 7 to 8. 0.5 is one spacing back from the first opening's
            // left side (2 - 1.5). 4.5 and 6 step on from its right side at 3, where 7.5 would
            // fall inside the second opening. 9.5 is 8 + 1.5.
            var between = Studs(SpacingType.Start, 1.5, 0, new StudsBetweenOpeningOptions(), (2, 3), (7, 8));
            Assert.Equal(new[] { 0.5 }, between.Left);
            Assert.Equal(new[] { 4.5, 6, 9.5 }, between.Right);

            // From both sides the gap 3 to 7 is filled toward its middle at 5. That gives 4.5 from
            // the left opening and 5.5 (7 - 1.5) from the right one. The next steps, 6 and 4,
            // would cross 5.
            var bothSides = Studs(SpacingType.Start, 1.5, 0, new StudsBetweenOpeningOptions { FromBothSidesOfOpenings = true }, (2, 3), (7, 8));
            Assert.Equal(new[] { 0.5, 5.5 }, bothSides.Left);
            Assert.Equal(new[] { 4.5, 9.5 }, bothSides.Right);
        }
    }
}
