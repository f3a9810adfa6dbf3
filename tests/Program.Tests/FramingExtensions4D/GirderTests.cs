/*
 * Tests how the girder plane and its bounds are found from the rafters on each side. The "from"
 * side is two chained rafters rising (0,0,0) → (0,2,1.5) → (0,4,3), and the "to" side is one
 * rafter at x = 6 over the same rise. The slope therefore runs 4 horizontally and 3 vertically,
 * and the ridge is at z = 3.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The plane a girder is inserted in, found from the two rafters it spans.</summary>
    public class GirderTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own document.
        /// </summary>
        private readonly Document doc = new Document();

        /// <summary>
        /// A rafter is a family instance whose location is a bound line from start to end.
        /// </summary>
        private FamilyInstance Rafter(XYZ start, XYZ end) => new FamilyInstance(doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };

        private GirderSideBeams SideBeams() => new GirderSideBeams
        {
            FromBeam = new GirderSideBeam { Beams = new List<Element> { Rafter(XYZ.Zero, new XYZ(0, 2, 1.5)), Rafter(new XYZ(0, 2, 1.5), new XYZ(0, 4, 3)) } },
            ToBeam = new GirderSideBeam { Beams = new List<Element> { Rafter(new XYZ(6, 0, 0), new XYZ(6, 4, 3)) } }
        };

        [Fact]
        public void Two_rafters_of_one_slope_give_the_girder_the_slope_plane_between_them()
        {
            // Rise 3 over run 4 gives atan2(3, 4) ≈ 0.6435 rad. The origin (3,2,1.5) is midway in
            // x between the two sides, at the mid-slope point. BottomToTop is (0,4,3)/5 =
            // (0,0.8,0.6).
            var datum = new GirderPlaneDatumProvider(new DocumentContainer()).Provide(SideBeams());

            Assert.Equal(Math.Atan2(3, 4), datum.SlopeAngle, 6);
            Assert.True(datum.P.Origin.IsAlmostEqualTo(new XYZ(3, 2, 1.5)));
            Assert.True(datum.FV.BottomToTop.IsAlmostEqualTo(new XYZ(0, 0.8, 0.6)));
            // The normal is perpendicular both to the slope direction and to the X axis along
            // which the girder spans.
            Assert.Equal(0, datum.P.Normal.DotProduct(new XYZ(0, 4, 3)), 6);
            Assert.Equal(0, datum.P.Normal.DotProduct(XYZ.BasisX), 6);
        }

        [Fact]
        public void The_girder_is_bounded_by_the_eaves_and_the_ridge_of_its_rafters()
        {
            var sideBeams = SideBeams();
            var datum = new GirderPlaneDatumProvider(new DocumentContainer()).Provide(sideBeams);

            var boundary = new RidgeBoundaryProvider(new DocumentContainer()).Provide(Tuple.Create(sideBeams, datum));

            // Elevation is the ridge height 3. The vertical reach from the top is 3 (z 3 to 0),
            // and the horizontal reach is the run of 4 (y 0 to 4).
            Assert.Equal(3, boundary.Elevation, 6);
            Assert.Equal(3, boundary.MaxVerticalDistFromTop, 6);
            Assert.Equal(4, boundary.MaxHorizontalDistFromEnd, 6);
            var ridge = (Line)boundary.L;
            // The ridge line runs along X at y = 4, z = 3.
            Assert.Equal(4, ridge.Origin.Y, 6);
            Assert.Equal(3, ridge.Origin.Z, 6);
            Assert.Equal(1, Math.Abs(ridge.Direction.X), 6);
        }

        [Fact]
        public void The_inline_search_box_of_a_rafter_reaches_along_its_line_past_both_ends()
        {
            // The rafter spans (0,2,1.5) to (0,4,3). The box reaches one rafter length, (0,2,1.5),
            // past each end, to (0,0,0) and (0,6,4.5).
            var outline = new InlineSearchBoundigBoxOutlineProvider(new DocumentContainer()).Provide(Rafter(new XYZ(0, 2, 1.5), new XYZ(0, 4, 3)));

            Assert.True(outline.Contains(XYZ.Zero, 1e-6));
            Assert.True(outline.Contains(new XYZ(0, 6, 4.5), 1e-6));
        }
    }
}
