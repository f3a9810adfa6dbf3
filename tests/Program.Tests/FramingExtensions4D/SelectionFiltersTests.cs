/*
 * Checks the framing selection filters on members built from a category and a location: two
 * filters judge the direction of the location line in either sense, and one accepts only
 * structural framing placed by a straight line. Beam gives every member the structural framing
 * category, so only the direction or kind of location varies.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Members picked in the model through the framing tools' selection filters.</summary>
    public class SelectionFiltersTests
    {
        private readonly Document doc = new Document();

        private FamilyInstance Member(BuiltInCategory category, Location location) => new FamilyInstance(doc)
        {
            Category = new Category(category, category.ToString(), CategoryType.Model),
            Location = location
        };

        private FamilyInstance Beam(XYZ start, XYZ end) =>
            Member(BuiltInCategory.OST_StructuralFraming, new LocationCurve(Line.CreateBound(start, end)));

        [Fact]
        public void Members_along_the_given_directions_are_picked_either_way_round_and_others_are_not()
        {
            // Accepts location lines parallel to X or to Z.
            var filter = new LocationLineParallelToVectorsFilter(XYZ.BasisX, XYZ.BasisZ);

            // A beam drawn from x = 5 back to the origin still counts as running along X, so the
            // sense of the line does not matter.
            Assert.True(filter.AllowElement(Beam(new XYZ(5, 0, 0), XYZ.Zero)));
            Assert.True(filter.AllowElement(Beam(XYZ.Zero, new XYZ(0, 0, 8))));
            // A diagonal in the XY plane runs along neither direction.
            Assert.False(filter.AllowElement(Beam(XYZ.Zero, new XYZ(3, 3, 0))));
            // A wall whose line runs along X is refused although its direction fits, so the
            // element itself must also qualify.
            Assert.False(filter.AllowElement(new Wall(doc) { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0))) }));
        }

        [Fact]
        public void Members_across_the_given_directions_are_picked_but_a_member_without_a_location_line_is_not()
        {
            var filter = new LocationLineNonParallelToVectorsFilter(XYZ.BasisX);

            Assert.True(filter.AllowElement(Beam(XYZ.Zero, new XYZ(0, 4, 0))));
            // A line along −X is parallel to X and is refused, so this filter also ignores the
            // sense of the line.
            Assert.False(filter.AllowElement(Beam(XYZ.Zero, new XYZ(-4, 0, 0))));
            // A point location has no line to compare and is refused.
            Assert.False(filter.AllowElement(Member(BuiltInCategory.OST_StructuralFraming, new LocationPoint(XYZ.Zero))));
        }

        [Fact]
        public void Only_structural_framing_placed_by_a_line_passes_the_line_based_framing_filter()
        {
            var filter = new LineBasedStrFramingFilter();

            Assert.True(filter.AllowElement(Beam(XYZ.Zero, new XYZ(0, 4, 0))));
            Assert.False(filter.AllowElement(Member(BuiltInCategory.OST_GenericModel, new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX)))));
            Assert.False(filter.AllowElement(Member(BuiltInCategory.OST_StructuralFraming, new LocationPoint(XYZ.Zero))));
            // An arc of radius 2 from 0 to 1 radian is curved, so a curved location is refused
            // even on framing.
            Assert.False(filter.AllowElement(Member(BuiltInCategory.OST_StructuralFraming, new LocationCurve(Arc.Create(XYZ.Zero, 2, 0, 1, XYZ.BasisX, XYZ.BasisY)))));
            // A null reference is refused.
            Assert.False(filter.AllowReference(null, XYZ.Zero));
        }
    }
}
