/*
 * Checks LineTrimExtendOnZPlane, which cuts or lengthens a member's line to where it meets a
 * boundary line, compared in plan. The boundary's height does not change the result, and the
 * member keeps its own Z. When the member crosses the boundary, the picked point decides which
 * part is kept.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>A member's line trimmed or extended to a boundary member seen on the level plane.</summary>
    public class TrimExtendTests
    {
        /// <summary>
        /// The member runs along X from 0 to 5 at height 0.
        /// </summary>
        private readonly Line beam = Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0));

        /// <summary>
        /// The boundary crosses the member's line in plan at x, but sits at height 1, above the
        /// member.
        /// </summary>
        private static Line Boundary(double x) => Line.CreateBound(new XYZ(x, -2, 1), new XYZ(x, 2, 1));

        [Fact]
        public void A_member_is_extended_to_a_boundary_beyond_its_end_whatever_height_the_boundary_has()
        {
            // With no picked point and the boundary past the end at 8, the end point moves to (8,
            // 0, 0) and keeps the member's height 0.
            var result = new LineTrimExtendOnZPlane().TrimExtend(beam, Boundary(8), null);

            Assert.True(result.GetEndPoint(0).IsAlmostEqualTo(XYZ.Zero));
            Assert.True(result.GetEndPoint(1).IsAlmostEqualTo(new XYZ(8, 0, 0)));
        }

        [Fact]
        public void A_member_crossing_the_boundary_keeps_the_part_that_was_clicked()
        {
            var trimmer = new LineTrimExtendOnZPlane();

            // A pick at x 1 lies on the start side of the crossing at 3, so 0 to 3 is kept. A pick
            // at 4 keeps 3 to 5.
            var keepStart = trimmer.TrimExtend(beam, Boundary(3), new XYZ(1, 0, 0));
            var keepEnd = trimmer.TrimExtend(beam, Boundary(3), new XYZ(4, 0, 0));

            Assert.True(keepStart.GetEndPoint(1).IsAlmostEqualTo(new XYZ(3, 0, 0)));
            Assert.True(keepEnd.GetEndPoint(0).IsAlmostEqualTo(new XYZ(3, 0, 0)));
            Assert.True(keepEnd.GetEndPoint(1).IsAlmostEqualTo(new XYZ(5, 0, 0)));
            // A boundary parallel to the member never meets it, so null is returned.
            Assert.Null(trimmer.TrimExtend(beam, Line.CreateBound(new XYZ(0, 1, 0), new XYZ(5, 1, 0)), null));
        }
    }
}
