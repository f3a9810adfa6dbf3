/*
 * Tests cut value objects from the geometry analyzer. End cuts are grouped by angle and bevel
 * within a tolerance. AreEqual is checked as a value match for housings against seats, mortises,
 * drills, tongue-and-groove cuts and contours, distinct from reference Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;
using Xunit;

namespace Program.Tests.GeometryParsers
{
    public class CutTypesTests
    {
        /// <summary>
        /// Every end cut here is a left brace shoulder; only angle and bevel vary.
        /// </summary>
        private static MachineOperation EndCut(double angle, double bevel) =>
            new MachineOperation(new CutInfo() { Type = CutType.BraceShoulder, Position = CutPosition.Left }) { Angle = angle, Bevel = bevel };

        [Fact]
        public void EndCutsGroupByAngleAndByBevelWithinTolerance()
        {
            var a = EndCut(Math.PI / 4, 0);
            // b's angle is off by 1e-9, inside the tolerance, so a and b share the group keyed
            // π/4. Keys come out in the order first seen.
            var b = EndCut(Math.PI / 4 + 1e-9, 0.1);
            var c = EndCut(Math.PI / 2, 0.1);

            var byAngle = MachineOperation.GroupEndCutsByAngle(new List<MachineOperation> { a, b, c });
            var byBevel = MachineOperation.GroupEndCutsByBevel(new List<MachineOperation> { a, b, c });

            Assert.Equal(new[] { Math.PI / 4, Math.PI / 2 }, byAngle.Keys.ToArray());
            Assert.Equal(new[] { a, b }, byAngle[Math.PI / 4]);
            // Grouping by bevel puts b and c under 0.1, leaving a alone under 0.
            Assert.Equal(new[] { b, c }, byBevel[0.1]);
            // A null list gives an empty grouping rather than throwing.
            Assert.Empty(MachineOperation.GroupEndCutsByAngle(null));
            Assert.True(a.AreEqual(EndCut(Math.PI / 4, 0)));
            // Two cuts with the same values match by AreEqual but are not Equals.
            Assert.False(a.Equals(EndCut(Math.PI / 4, 0)));
        }

        [Fact]
        public void AHousingMatchesASeatItCoversWhileAMortiseMustMatchExactly()
        {
            SeatCut Seat(double width, double angle) =>
                new SeatCut(new CutInfo() { Type = CutType.HousingByDetail, Position = CutPosition.Top })
                { CutWidth = width, CutLenght = 2, CutDepth = 0.5, Angle = angle, InsertionPoint = new XYZ(1, 0, 0) };
            var housing = new HousingCut(new CutInfo() { Type = CutType.HousingByDetail, Position = CutPosition.Top })
            { CutWidth = 1, CutLenght = 2, CutDepth = 0.5, Angle = 0, InsertionPoint = new XYZ(1, 0, 0) };

            // A housing of width 1 matches a seat of width 0.8 despite an angle of π against 0,
            // but not a wider seat of 1.2. Asked the other way round, the seat does not match, so
            // the match is one-way.
            Assert.True(housing.AreEqual(Seat(0.8, Math.PI)));
            Assert.False(housing.AreEqual(Seat(1.2, 0)));
            Assert.False(Seat(0.8, Math.PI).AreEqual(housing));

            MortiseCut Mortise(double width) => new MortiseCut(new CutInfo() { Type = CutType.RoundedTenonMortise }) { CutWidth = width, CutDepth = 0.5 };
            // Mortises match only when their widths are equal.
            Assert.True(Mortise(1).AreEqual(Mortise(1)));
            Assert.False(Mortise(1).AreEqual(Mortise(0.8)));
        }

        [Fact]
        public void ADrillKeepsTypeAndSideWithOrWithoutCutInfoAndMatchesByItsSizes()
        {
            var loose = new DrillCut() { Type = CutType.DrillByDetail, Position = CutPosition.Front, Diameter = 0.1, Depth = 0.3 };
            var info = new CutInfo() { Type = CutType.ArcCut, Position = CutPosition.Back };
            var bound = new DrillCut() { CutData = info, Diameter = 0.1, Depth = 0.3 };

            // With CutData set, Position writes through to the CutInfo and Type is read from it,
            // here ArcCut.
            bound.Position = CutPosition.Front;

            Assert.Equal(CutPosition.Front, info.Position);
            Assert.Equal(CutType.ArcCut, bound.Type);
            // The drills match with the same side, diameter and depth even though their types
            // differ; a changed depth breaks the match.
            Assert.True(loose.AreEqual(bound));
            bound.Depth = 0.4;
            Assert.False(loose.AreEqual(bound));
        }

        [Fact]
        public void TongueGrooveCutsOnOneSideMatchOnlyWithTheSameDistancesAndDepth()
        {
            TongueGrooveCut Cut(double fromStart, double depth) =>
                new TongueGrooveCut() { Position = CutPosition.Top, DistanceFromStart1 = fromStart, DistanceFromEnd1 = 1, Depth = depth };

            // Tongue-and-groove cuts on the same side fail to match if either the start distance
            // or the depth differs.
            Assert.True(Cut(0.5, 0.1).AreEqual(Cut(0.5, 0.1)));
            Assert.False(Cut(0.5, 0.1).AreEqual(Cut(2, 0.1)));
            Assert.False(Cut(0.5, 0.1).AreEqual(Cut(0.5, 0.3)));
        }

        [Fact]
        public void ContoursMatchCurveByCurveInAnyDirection()
        {
            // One unit line along X for each y given.
            List<Curve> Profile(params double[] ys) =>
                ys.Select(y => (Curve)Line.CreateBound(new XYZ(0, y, 0), new XYZ(1, y, 0))).ToList();
            ProfileContourCut Contour(List<Curve> curves) =>
                new ProfileContourCut() { CutData = new CutInfo() { Type = CutType.ProfileArchCotour }, ProfileCurves = curves };

            var reversed = Profile(0, 1);
            reversed[1] = reversed[1].CreateReversed();

            // Reversing a curve keeps the match, but changing the curve order or the number of
            // curves breaks it.
            Assert.True(Contour(Profile(0, 1)).AreEqual(Contour(reversed)));
            Assert.False(Contour(Profile(0, 1)).AreEqual(Contour(Profile(1, 0))));
            Assert.False(Contour(Profile(0, 1)).AreEqual(Contour(Profile(0))));

            FreeContourCut Free(params double[] ys) =>
                new FreeContourCut(new CutInfo()) { CutDepth = 0.2, ProfileContour = new ProfileByVectors() { ContourLoop = Profile(ys) } };
            // Free contours with equal depth match only when their curves match.
            Assert.True(Free(0, 1).AreEqual(Free(0, 1)));
            Assert.False(Free(0, 1).AreEqual(Free(0, 2)));
        }
    }
}
