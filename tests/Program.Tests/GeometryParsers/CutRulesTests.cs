/*
 * Checks BlockHouseHalfLapBTL, EmptyCut and NailingLineCut. A half lap takes its four SeatCuts by
 * position whatever their list order: Lap1 is the top, Lap2 the bottom, Lap3 the front and Lap4
 * the back. Setting DistanceFromStart1 on the half lap sets it on every lap. With no laps at all,
 * Position and DistanceFromEnd1 still keep the values given to the half lap.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using EltaTo.GeometryAnalyzer.Models;
using Xunit;

namespace Program.Tests.GeometryParsers
{
    public class CutRulesTests
    {
        /// <summary>
        /// The seat cut carries nothing but its position, which is all the half lap sorts on.
        /// </summary>
        private static SeatCut Lap(CutPosition position) => new SeatCut(new CutInfo() { Position = position });

        [Fact]
        public void ABlockHouseHalfLapFindsItsFourLapsAroundTheBeamAndSharesItsDistances()
        {
            var top = Lap(CutPosition.Top);
            var back = Lap(CutPosition.Back);
            var bottom = Lap(CutPosition.Bottom);
            var front = Lap(CutPosition.Front);
            var halfLap = new BlockHouseHalfLapBTL(new List<SeatCut> { top, front, bottom, back });

            // This is set after construction, and all four laps still read back 3.
            halfLap.DistanceFromStart1 = 3;

            Assert.Same(top, halfLap.Lap1);
            Assert.Same(bottom, halfLap.Lap2);
            Assert.Same(front, halfLap.Lap3);
            Assert.Same(back, halfLap.Lap4);
            Assert.All(new[] { top, back, bottom, front }, l => Assert.Equal(3, l.DistanceFromStart1));

            var empty = new BlockHouseHalfLapBTL(new List<SeatCut>()) { Position = CutPosition.Back, DistanceFromEnd1 = 2 };
            Assert.Equal(CutPosition.Back, empty.Position);
            Assert.Equal(2, empty.DistanceFromEnd1);
        }

        [Fact]
        public void ABlockHouseHalfLapDetailIsKnownByItsCommandWhateverTheCase()
        {
            var doc = new Document();
            var detail = new FamilyInstance(doc);
            // The command is given in title case here and in lower case on the type below; both
            // are recognised.
            BeamFixture.CommandParameter(detail, "Block House Half Lap");
            var byType = new FamilyInstance(doc);
            var type = new FamilyInstance(doc);
            BeamFixture.CommandParameter(type, "block house half lap");
            // byType has no parameter of its own. Its TypeId points at an element that carries the
            // command.
            byType.TypeId = type.Id;

            Assert.True(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(detail));
            Assert.True(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(byType));
            Assert.False(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(new FamilyInstance(doc)));
            Assert.False(BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(null));
        }

        [Fact]
        public void EmptyCutsAreAllTheSameCut()
        {
            // Two separate Create calls are equal by Equals, hash and AreEqual. A DrillCut is not
            // AreEqual to them.
            var a = EmptyCut.Create();
            var b = EmptyCut.Create();

            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a.AreEqual(b));
            Assert.False(a.AreEqual(new DrillCut()));
        }

        [Fact]
        public void ANailingLineWithoutEndPointsMatchesNoOtherLine()
        {
            // The lines are compared by their end points. A missing EndP makes a nailing line
            // match nothing, not even an identical line. InsertionPoint is the very StartP object.
            NailingLineCut Nailing(XYZ start, XYZ end) => new NailingLineCut() { StartP = start, EndP = end, Position = CutPosition.Top };

            Assert.True(Nailing(XYZ.Zero, XYZ.BasisX).AreEqual(Nailing(XYZ.Zero, XYZ.BasisX)));
            Assert.False(Nailing(XYZ.Zero, null).AreEqual(Nailing(XYZ.Zero, null)));
            Assert.False(Nailing(XYZ.Zero, XYZ.BasisX).AreEqual(Nailing(XYZ.Zero, null)));
            var start = new XYZ(1, 2, 0);
            Assert.Same(start, Nailing(start, null).InsertionPoint);
        }
    }
}
