/*
 * Checks FaceInfo's static helpers on unit-square PlanarFaces. Square joins the corners into a
 * closed loop. It puts the plane's x axis along the first edge and its y axis along normal × x,
 * then wraps the face in a FaceInfo. GroupByJoinedFaces chains faces through shared edges: top and
 * bottom never touch, yet both share an edge with front, so the three form one group. Grouping by
 * normals can either merge opposite normals or keep them apart.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Models;
using Xunit;

namespace Program.Tests.GeometryParsers
{
    public class FaceInfoTests
    {
        private static FaceInfo Square(XYZ normal, params XYZ[] corners)
        {
            var loop = new List<Curve>();
            for (int i = 0; i < corners.Length; i++)
                loop.Add(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length]));
            // Worked out for top: the first edge (0,0,1)→(1,0,1) gives x = +X, and Z × X gives y =
            // +Y.
            var xVector = (corners[1] - corners[0]).Normalize();
            var face = new PlanarFace(Plane.CreateByOriginAndBasis(corners[0], xVector, normal.CrossProduct(xVector)), new List<CurveLoop>() { CurveLoop.Create(loop) });
            return new FaceInfo() { F = face };
        }

        private static XYZ P(double x, double y, double z) => new XYZ(x, y, z);

        [Fact]
        public void FacesGroupByChainsOfSharedEdgesAndByNormals()
        {
            var top = Square(XYZ.BasisZ, P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1));
            var front = Square(XYZ.BasisY.Negate(), P(0, 0, 0), P(1, 0, 0), P(1, 0, 1), P(0, 0, 1));
            var bottom = Square(XYZ.BasisZ.Negate(), P(0, 0, 0), P(0, 1, 0), P(1, 1, 0), P(1, 0, 0));
            var apart = Square(XYZ.BasisZ, P(5, 5, 0), P(6, 5, 0), P(6, 6, 0), P(5, 6, 0));

            var groups = FaceInfo.GroupByJoinedFaces(new List<FaceInfo> { top, bottom, apart, front });

            Assert.Equal(2, groups.Count);
            // The group comes out as top, front, bottom even though the input order was top,
            // bottom, apart, front.
            Assert.Equal(new[] { top, front, bottom }, groups[0]);
            Assert.Equal(new[] { apart }, groups[1]);
            Assert.False(FaceInfo.IsConnectedToFace(top, bottom));
            Assert.True(FaceInfo.IsConnectedToFaceFullyOrPartially(top, front));

            var anySide = FaceInfo.GroupFacesByNormalsList(new List<FaceInfo> { top, front, bottom, apart }, true);
            var sameSide = FaceInfo.GroupFacesByNormalsList(new List<FaceInfo> { top, front, bottom, apart }, false);
            // Merging opposite normals puts top, bottom and apart (±Z) together and front alone,
            // giving 3 and 1. Keeping sides apart gives top and apart (+Z) as 2, then front as 1
            // and bottom as 1.
            Assert.Equal(new[] { 3, 1 }, anySide.Select(g => g.Count).ToArray());
            Assert.Equal(new[] { 2, 1, 1 }, sameSide.Select(g => g.Count).ToArray());
        }

        [Fact]
        public void ACurveMissingAPlanarFaceMeetsItsPlaneOnlyWhenAskedTo()
        {
            var top = Square(XYZ.BasisZ, P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1));
            var through = Line.CreateBound(P(0.5, 0.5, 0), P(0.5, 0.5, 2));
            var beside = Line.CreateBound(P(3, 3, 0), P(3, 3, 2));

            // The through line meets the top square at its centre, at z = 1.
            Assert.True(FaceInfo.FindIntersection(through, new List<FaceInfo> { top }).IsAlmostEqualTo(P(0.5, 0.5, 1)));
            Assert.Empty(FaceInfo.FindIntersections(beside, top, false));
            // The beside line at (3,3) misses the square. With the flag true it meets the square's
            // plane at z = 1 instead.
            Assert.True(FaceInfo.FindIntersections(beside, top, true).Single().IsAlmostEqualTo(P(3, 3, 1)));
            // This segment spans z 3 to 4 and never reaches z = 1, yet the plane-based search
            // still returns (3,3,1) as the first point of Item2.
            Assert.True(FaceInfo.FindIntersectionsByFacePlane(Line.CreateBound(P(3, 3, 3), P(3, 3, 4)), top).Single().Item2[0].IsAlmostEqualTo(P(3, 3, 1)));
        }
    }
}
