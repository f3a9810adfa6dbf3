/*
 * Checks the frame model the framing rests on. This covers the boxes kept around openings and
 * their crossing and above-tests, a gable host outline split into edges and walked as one loop,
 * the axes a wall and a floor are framed along, and a beam slot that outlives its deleted beams.
 * Boxes come from OpeningBox, which places a 2 by 3 opening in the XZ plane at a given left and
 * bottom.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The frame model the framing jobs rest on: the boxes kept around openings, a host's outline
    /// split into its edges, a frame's axes and the slots a segment keeps for its beams.
    /// </summary>
    public class FrameModelTests
    {
        // An opening 2 wide and 3 high in a wall along X, seen from the wall's face.
        private static OrientedXYZBox OpeningBox(double left, double bottom) =>
            new OrientedXYZBox(new XYZ(left, 0, bottom), new XYZ(left, 0, bottom + 3), new XYZ(left + 2, 0, bottom), new XYZ(left + 2, 0, bottom + 3),
                new XYZ(0, -1, 0), XYZ.BasisX, false);

        [Fact]
        public void ALineCrossesAnOpeningsBoxOnlyThroughItAndTouchingCountsOnlyWithTheEdges()
        {
            // The box spans x 4 to 6 and z 1 to 4 at y 0.
            var box = OpeningBox(4, 1);
            // Between x 4 and 6 the brace climbs from z 1.25 to 3.75, inside the box's height, so
            // it passes through the box.
            var diagonalBrace = Line.CreateBound(new XYZ(3, 0, 0), new XYZ(7, 0, 5));
            var besideIt = Line.CreateBound(new XYZ(7, 0, 0), new XYZ(7, 0, 5));
            var alongItsSide = Line.CreateBound(new XYZ(6, 0, 0), new XYZ(6, 0, 5));

            Assert.True(box.IsIntersecting(diagonalBrace, false));
            // The second argument counts touching. Even with touching counted, x 7 lies outside
            // the box.
            Assert.False(box.IsIntersecting(besideIt, true));
            // A line at x 6 runs along the box's right edge, so it counts only when touching is
            // allowed.
            Assert.True(box.IsIntersecting(alongItsSide, true));
            Assert.False(box.IsIntersecting(alongItsSide, false));
        }

        [Fact]
        public void AnOpeningIsAboveAnotherOnlyWhenItIsHigherAndOverlapsItsWidth()
        {
            // The door spans x 4 to 6 and z 0 to 3.
            var door = OpeningBox(4, 0);

            // A box at x 5 to 7 starting at z 4 overlaps the door's width and is higher, so it is
            // above. A box at x 7 to 9 does not overlap the width, and one starting at z 2 is not
            // higher.
            Assert.True(door.IsPassedBoxAbove(OpeningBox(5, 4)));
            Assert.False(door.IsPassedBoxAbove(OpeningBox(7, 4)));
            Assert.False(door.IsPassedBoxAbove(OpeningBox(5, 2)));
            // Moved into XY, the door keeps its X span of 4 to 6.
            Assert.Equal(new[] { 4.0, 6.0 }, new[] { door.GetPointsTransformedToXY().Min(p => p.X), door.GetPointsTransformedToXY().Max(p => p.X) });
        }

        [Fact]
        public void AGableOutlineRunsAsOneLoopAndACopyKeepsItsOwnCurves()
        {
            // The gable wall is 10 long and 3 high at the eaves, with its peak d at x 5, z 6.
            XYZ a = XYZ.Zero, b = new XYZ(10, 0, 0), c = new XYZ(10, 0, 3), d = new XYZ(5, 0, 6), e = new XYZ(0, 0, 3);
            // Four lists are passed: a–b along the base, a–e and b–c up the ends, and e–d–c over
            // the gable, five curves in all.
            var model = new ProfileCurveModel(
                new List<Curve> { Line.CreateBound(a, b) },
                new List<Curve> { Line.CreateBound(a, e) },
                new List<Curve> { Line.CreateBound(b, c) },
                new List<Curve> { Line.CreateBound(e, d), Line.CreateBound(d, c) });

            // The loop is taken before the move. Each curve must end where the next begins, and
            // the last must close back on the first.
            var loop = model.GetAllCurvesInContiniousManerLikeInCurveArray();
            // The copy is made before the translation, so it must not move with the model.
            var copy = new ProfileCurveModel(model);
            model.ApplyTransform(Transform.CreateTranslation(new XYZ(0, 1, 0)));

            Assert.Equal(5, model.GetTotalCurveCount());
            Assert.All(loop.Zip(loop.Skip(1).Concat(loop.Take(1)), (x, y) => x.GetEndPoint(1).DistanceTo(y.GetEndPoint(0))), gap => Assert.True(gap < 1e-9));
            // A vertical ray from x 5 at the moved model's y of 1 meets the top at the gable peak,
            // z 6.
            Assert.Equal(6, model.IntersectWithTop(new XYZ(5, 1, 0), XYZ.BasisZ, false).Z, 6);
            // The copy's top stays at y 0 while the model's uncut top has moved to y 1, so the
            // copy holds curves of its own.
            Assert.Equal(0, copy.TopCurves[0].GetEndPoint(0).Y, 9);
            Assert.Equal(1, model.TopCurvesUnCut[0].GetEndPoint(0).Y, 9);
        }

        [Fact]
        public void AWallIsFramedStandingAlongItsLineAndAFloorLyingAlongItsLongerSide()
        {
            var doc = new Document();
            // The wall runs from (2, 2) to (2, 12), along Y.
            var wall = new Wall(doc) { Location = new LocationCurve(Line.CreateBound(new XYZ(2, 2, 0), new XYZ(2, 12, 0))) };
            // The floor's bounding box is 4 by 9, longer along Y, so its left-to-right axis is
            // expected along Y.
            var floor = new Floor(doc) { BoundingBox = new BoundingBoxXYZ { Min = XYZ.Zero, Max = new XYZ(4, 9, 1) } };

            var wallAxes = new FrameVectors(wall);
            var floorAxes = new FrameVectors(floor);

            Assert.True(wallAxes.LeftToRight.IsAlmostEqualTo(XYZ.BasisY));
            Assert.True(wallAxes.BottomToTop.IsAlmostEqualTo(XYZ.BasisZ));
            // Normal crossed with LeftToRight gives BottomToTop, so the wall's axes form a
            // right-handed set.
            Assert.True(wallAxes.Normal.CrossProduct(wallAxes.LeftToRight).IsAlmostEqualTo(wallAxes.BottomToTop));
            Assert.True(floorAxes.Normal.IsAlmostEqualTo(XYZ.BasisZ));
            Assert.True(floorAxes.LeftToRight.IsAlmostEqualTo(XYZ.BasisY));
        }

        [Fact]
        public void ADeletedStudsSlotLosesItsBeamsButKeepsItsSettingsForTheNextUpdate()
        {
            var doc = new Document();
            var stud = new FamilyInstance(doc);
            var piece = new FamilyInstance(doc);
            // The slot holds the stud as its own beam plus one split piece.
            var slot = new FramingBeam(stud) { SplittedBeams = { new FramingBeam(piece) } };
            slot.SetSetting("DeletedStud", true);

            // With DeletedStud set, the slot yields only the split piece from
            // GetBeamAndSplittedBeams, while GetAllBeams still counts both instances.
            Assert.Equal(new[] { piece.Id }, slot.GetBeamAndSplittedBeams(doc).Select(x => x.Id));
            Assert.Equal(2, slot.GetAllBeams(doc).Count);

            // RemoveAll deletes the slot's instances. A slot built on a new instance from the old
            // slot carries the old slot's settings over.
            slot.RemoveAll(doc);
            var rebuilt = new FramingBeam(new FamilyInstance(doc), slot);

            Assert.Null(doc.GetElement(stud.UniqueId));
            Assert.Null(slot.GetBeam(doc));
            Assert.Empty(slot.GetAllBeams(doc));
            Assert.True(rebuilt.GetBoolSetting("DeletedStud"));
            // A setting that was never set reads as false.
            Assert.False(rebuilt.GetBoolSetting("Missing"));
        }
    }
}
