/*
 * Checks which stretches of a dividing line are kept when measured against a 4 by 3 rectangular
 * outline on the z = 0 plane: a line lying along an outline edge keeps the stretch that overlaps
 * the edge, and a line crossing the inside keeps nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>A part's dividing line measured against a profile outline on the frame plane.</summary>
    public class SplittingCurvesTests
    {
        private readonly SplittingCurvesIntersectManager manager;

        public SplittingCurvesTests()
        {
            Line L(double x0, double y0, double x1, double y1) => Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));
            // The rectangle's four edges, each in its own curve list.
            var outline = new ProfileCurveModel(new List<Curve> { L(0, 0, 4, 0) }, new List<Curve> { L(0, 0, 0, 3) }, new List<Curve> { L(4, 0, 4, 3) }, new List<Curve> { L(0, 3, 4, 3) });
            manager = new SplittingCurvesIntersectManager(new List<ProfileCurveModel> { outline }, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero));
        }

        private static SplittingCurve Dividing(XYZ start, XYZ end) => new SplittingCurve(Line.CreateBound(start, end), "layer", true, false, null);

        [Fact]
        public void A_dividing_line_over_an_outline_edge_keeps_only_the_stretch_on_the_edge()
        {
            // Runs along the x = 0 edge from y = −1 to 4, overhanging both ends of the edge, which
            // spans 0 to 3.
            var pieces = manager.IntersectDivisionCurves(Dividing(new XYZ(0, -1, 0), new XYZ(0, 4, 0)));

            var piece = Assert.Single(pieces);
            // The ends are sorted by Y because the kept stretch may run in either direction.
            var ends = new[] { piece.SplitCurve.GetEndPoint(0), piece.SplitCurve.GetEndPoint(1) }.OrderBy(p => p.Y).ToList();
            Assert.True(ends[0].IsAlmostEqualTo(XYZ.Zero));
            Assert.True(ends[1].IsAlmostEqualTo(new XYZ(0, 3, 0)));
        }

        [Fact]
        public void A_dividing_line_across_the_inside_of_the_outline_keeps_nothing()
        {
            Assert.Empty(manager.IntersectDivisionCurves(Dividing(new XYZ(2, -1, 0), new XYZ(2, 4, 0))));
        }
    }
}
