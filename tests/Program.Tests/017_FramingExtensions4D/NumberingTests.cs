using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using Xunit;

namespace Program.Tests._017
{
    public class NumberingTests
    {
        private static FamilyInstance Member(Document doc, XYZ start, XYZ end)
        {
            return new FamilyInstance(doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };
        }

        [Fact]
        public void AFramesMembersAreNumberedFromLeftToRightThenFromBottomToTop()
        {
            var doc = new Document();
            var rightStud = Member(doc, new XYZ(0, 6, 0), new XYZ(0, 6, 8));
            var topPlate = Member(doc, new XYZ(0, 2, 8), new XYZ(0, 10, 8));
            var leftStud = Member(doc, new XYZ(0, 2, 0), new XYZ(0, 2, 8));
            var unplaced = new FamilyInstance(doc);

            var numbered = new NumberByLeftThenByTop(XYZ.BasisY, XYZ.BasisZ)
                .NumberElements(new Element[] { rightStud, topPlate, unplaced, leftStud }, 4).ToList();

            Assert.Equal(new[] { leftStud.Id, topPlate.Id, rightStud.Id }, numbered.Select(x => x.Element.Id));
            Assert.Equal(new[] { "4", "5", "6" }, numbered.Select(x => x.Number));
            Assert.Equal(new[] { 4, 5, 6 }, numbered.Select(x => x.NumberInt));
        }

        [Fact]
        public void ANumberingSetupsStepsApplyEitherToTheFramingOrToTheConnections()
        {
            Assert.True(SortAndNumberingType.SortStrFramingById.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStrFramingByAssemblyName.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStructuralFramingFromStartToEnd.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStrConnectionsByMark.IsStrConnectionsRelated());
            Assert.True(SortAndNumberingType.WritePossitionForCncMark.IsStrConnectionsRelated());
            Assert.False(SortAndNumberingType.WritePossitionForCncMark.IsStrFramingRelated());
        }
    }
}
