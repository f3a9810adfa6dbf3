/*
 * Checks the placement predicates of ElementGroupingByMeasureConfig. A framing instance whose
 * family is curve driven and whose location is a line is curve and line based, and a wall counts
 * as curve based. An instance on a wall face is point face based and hosted. A column category
 * instance with a point location is a column and point based, but neither curve based, hosted nor
 * face based.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class ElementGroupingTests
    {
        [Fact]
        public void Elements_are_grouped_by_how_they_are_placed()
        {
            var doc = new Document();
            var beamType = new FamilySymbol(doc) { Family = new Family(doc) { FamilyPlacementType = FamilyPlacementType.CurveDrivenStructural } };
            var beam = new FamilyInstance(doc) { TypeId = beamType.Id, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX)) };
            var wall = new Wall(doc);
            var onFace = new FamilyInstance(doc) { Location = new LocationPoint(XYZ.Zero), Host = wall, HostFace = new Reference(wall) };
            // The column has no type and no host, so only its category and its point location set
            // it apart from the other instances.
            var column = new FamilyInstance(doc) { Location = new LocationPoint(XYZ.Zero), Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralColumns) };

            Assert.True(ElementGroupingByMeasureConfig.IsFamilyCurveBased(beam) && ElementGroupingByMeasureConfig.IsLineBasedElement(beam));
            Assert.True(ElementGroupingByMeasureConfig.IsFamilyCurveBased(wall));
            Assert.False(ElementGroupingByMeasureConfig.IsFamilyCurveBased(column));
            Assert.True(ElementGroupingByMeasureConfig.IsPointFaceBasedDetail(onFace) && ElementGroupingByMeasureConfig.IsHosted(onFace));
            Assert.False(ElementGroupingByMeasureConfig.IsPointFaceBasedDetail(column) || ElementGroupingByMeasureConfig.IsHosted(column));
            Assert.True(ElementGroupingByMeasureConfig.IsColumn(column) && ElementGroupingByMeasureConfig.IsPointBasedElement(column));
            Assert.False(ElementGroupingByMeasureConfig.IsColumn(beam));
        }
    }
}
