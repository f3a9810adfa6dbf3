/*
 * Checks the selection filter that picks framing members whose line would meet a detail line, even
 * when the member lies in another plane.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Details placed on the members of a frame.</summary>
    public class FrameDetailsTests
    {
        private readonly Document doc = new Document();

        private FamilyInstance Member(XYZ start, XYZ end) => new FamilyInstance(doc)
        {
            Category = new Category(BuiltInCategory.OST_StructuralFraming, "Structural Framing", CategoryType.Model),
            Location = new LocationCurve(Line.CreateBound(start, end))
        };

        [Fact]
        public void A_member_passing_the_detail_line_in_another_plane_is_picked_where_it_crosses_it_and_a_parallel_one_is_not()
        {
            var line = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
            var filter = new LineBasedElementVirtuallyIntersectingLine(line);
            // The stud runs along Z at x 4 and y 2, off the line's plane; the point reported on
            // the line is (4, 0, 0).
            var stud = Member(new XYZ(4, 2, -3), new XYZ(4, 2, 5));

            Assert.True(filter.AllowElement(stud));
            Assert.True(new XYZ(4, 0, 0).IsAlmostEqualTo(LineBasedElementVirtuallyIntersectingLine.GetVirtualIntersectionOnLine(stud, line)));
            // A member parallel to the line never meets it and is rejected. References are
            // rejected as well.
            Assert.False(filter.AllowElement(Member(new XYZ(0, 2, 1), new XYZ(10, 2, 1))));
            Assert.False(filter.AllowReference(null, XYZ.Zero));
        }
    }
}
