/*
 * Checks how a wall's layers become parts and what later steps do with those parts: binding layers
 * to parts, dividing a part and resetting the wall, finding beams under a part's outline, and
 * merging side-by-side pieces into a sheet. Each test builds its own three-layer wall through
 * LayeredWall, so tests that divide or merge start from freshly created parts. Before merging is
 * tried, Piece gives each divided piece a face and a computed height and length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    public class PartsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty document.
        /// </summary>
        private readonly Document doc = new Document();

        /// <summary>
        /// A finish layer 0.05 thick, a structure layer 0.3 thick and a second finish layer 0.04
        /// thick, on a wall 12 long along X and 9 tall; the binding tests expect this layer order
        /// back.
        /// </summary>
        private Wall LayeredWall() => Wall(doc, WallType(doc,
                (0.05, MaterialFunctionAssignment.Finish1, Material(doc, "Siding")),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")),
                (0.04, MaterialFunctionAssignment.Finish2, Material(doc, "Gypsum"))),
            XYZ.Zero, new XYZ(12, 0, 0), 9);

        [Fact]
        public void AWallsPartsAreMadeOneALayerAndBoundToTheLayerTheyLieIn()
        {
            var wall = LayeredWall();

            var parts = wall.CreateParts();
            // The parts are passed in reverse order, yet the asserts below still find them in
            // layer order, so the binding does not go by list position.
            var bound = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(wall), parts.AsEnumerable().Reverse().ToList(), XYZ.BasisZ);

            Assert.Equal(3, parts.Count);
            Assert.All(parts, p => Assert.Same(wall, p.GetPartsHost()));
            Assert.Equal(new[] { "Siding", "Studs", "Gypsum" }, bound.Select(b => b.Item2.Single().GetPartMaterial().Name));
            Assert.Equal(new[] { "Siding", "Studs", "Gypsum" }, bound.Select(b => b.Item1.GetMaterialName(doc)));
        }

        [Fact]
        public void LayersReadFromATypeOrWithoutWidthBindNoParts()
        {
            var wall = LayeredWall();
            var parts = wall.CreateParts();

            // Layers read from the wall type rather than from the wall bind no parts: there is one
            // entry per layer, each with an empty part list, and a null layer list gives no
            // entries at all.
            var fromType = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(wall.WallType), parts, XYZ.BasisZ);

            Assert.Equal(3, fromType.Count);
            Assert.All(fromType, b => Assert.Empty(b.Item2));
            Assert.Empty(HostObjectProfileUtilities.BindLayersWithParts(null, parts, XYZ.BasisZ));
        }

        [Fact]
        public void ADividedPartIsSplitItsPiecesLeadBackToItAndAResetLeavesTheWallUndivided()
        {
            var wall = LayeredWall();
            var studs = wall.CreateParts()[1];
            // Divides only the studs part, along a line crossing the wall at x = 6, halfway along
            // its length of 12; no intersecting elements and no sketch plane are given.
            PartUtils.DivideParts(doc, new[] { studs.Id }, new List<ElementId>(), new List<Curve> { Line.CreateBound(new XYZ(6, -1, 0), new XYZ(6, 1, 0)) }, ElementId.InvalidElementId);

            // Pieces are found by tracing each part back to its most parent part, which after the
            // division is the original studs part.
            var pieces = wall.GetAllParts().Where(p => p.GetPartsMostParentPart() == studs).ToList();

            Assert.True(studs.IsPartSplit());
            Assert.Equal(2, pieces.Count);
            Assert.False(pieces[0].IsPartSplit());
            Assert.Same(wall, pieces[0].GetPartsHost());
            // Four parts in all: the untouched siding and gypsum plus the two pieces, so the
            // divided studs part itself is no longer counted.
            Assert.Equal(4, wall.GetAllParts().Count);

            PartUtilities.HidePart(pieces[0], true);
            Assert.True(pieces[0].IsPartExcluded());

            // Resetting removes every part from the wall, the pieces included, and the wall can
            // then be parted into its three layers again.
            wall.ResetPartsToOriginal();
            Assert.Empty(wall.GetAllParts());
            Assert.Equal(3, wall.CreateParts().Count);
        }

        /// <summary>
        /// A beam here is a family instance known only by its straight location line.
        /// </summary>
        private FamilyInstance Beam(XYZ start, XYZ end) =>
            new FamilyInstance(doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };

        [Fact]
        public void Members_within_the_depth_swept_from_the_part_outline_are_under_it_and_others_not()
        {
            // A 4 by 4 square on the z = 0 plane, closed corner to corner; the modulo joins the
            // last corner back to the first.
            var corners = new[] { XYZ.Zero, new XYZ(4, 0, 0), new XYZ(4, 4, 0), new XYZ(0, 4, 0) };
            var part = new PartAnalysisInfo
            {
                ProfileModel = new ProfileByVectors { ContourLoop = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList() }
            };
            var under = Beam(new XYZ(1, 1, -0.5), new XYZ(3, 1, -0.5));
            var belowTheDepth = Beam(new XYZ(1, 1, -2), new XYZ(3, 1, -2));
            var aside = Beam(new XYZ(6, 1, -0.5), new XYZ(9, 1, -0.5));

            // With depth 1 along the Z axis, only the beam at z = −0.5 inside the square counts:
            // the beam at z = −2 lies farther than the depth, and the one from x = 6 to 9 lies
            // outside the outline.
            var found = UnderPartBeamsLookup.ForPartInfo(part).SetExtrusionData(XYZ.BasisZ, 1)
                .FindUnderPartBeams(new List<FamilyInstance> { under, belowTheDepth, aside });

            Assert.Equal(new[] { under }, found);
            Assert.Throws<ArgumentNullException>(() => UnderPartBeamsLookup.ForPartInfo(null));
        }

        // A piece of the wall's face from x0 to x1 along the wall, as tall as the wall, seen along the frame's normal.
        private static void Piece(Part piece, double x0, double x1, FrameVectors fv)
        {
            var corners = new[] { new XYZ(x0, 0, 0), new XYZ(x1, 0, 0), new XYZ(x1, 0, 9), new XYZ(x0, 0, 9) };
            var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
            // The geometry becomes one solid with a single planar face through the origin, normal
            // to the frame's normal and bounded by the rectangle.
            piece.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new List<Face> { new PlanarFace(Plane.CreateByNormalAndOrigin(fv.Normal, XYZ.Zero), new List<CurveLoop> { loop }) }, null, 1) });
            // The computed height and length match the rectangle: 9, and x1 − x0.
            piece.get_Parameter(BuiltInParameter.DPART_HEIGHT_COMPUTED).Set(9.0);
            piece.get_Parameter(BuiltInParameter.DPART_LENGTH_COMPUTED).Set(x1 - x0);
        }

        [Fact]
        public void Pieces_side_by_side_are_merged_only_when_one_sheet_holds_them_joined()
        {
            var wall = LayeredWall();
            var fv = new FrameVectors(wall);
            var siding = wall.CreateParts()[0];
            // Divides the siding at x = 4, giving a piece 4 long and a piece 8 long.
            PartUtils.DivideParts(doc, new[] { siding.Id }, new List<ElementId>(), new List<Curve> { Line.CreateBound(new XYZ(4, -1, 0), new XYZ(4, 1, 0)) }, ElementId.InvalidElementId);
            var pieces = siding.GetAllParts();
            // The faces span 4 to 12 and 0 to 4, so the pieces touch at x = 4 and together span
            // 12.
            Piece(pieces[1], 4, 12, fv);
            Piece(pieces[0], 0, 4, fv);

            // A sheet 10 long cannot hold the combined length of 12, so the merge is refused; a
            // sheet 12 long can hold it. The sheet width of 9 matches the wall height.
            Assert.False(new PartsMerger().MergePartsLeftToRight(siding, new SheetDimensions { Length = 10, Width = 9 }, fv));
            Assert.True(new PartsMerger().MergePartsLeftToRight(siding, new SheetDimensions { Length = 12, Width = 9 }, fv));

            // Exactly one merged part exists, so the refused first attempt left none behind.
            var merged = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Part)).Cast<Part>().Where(PartUtils.IsMergedPart));
            // Ids are sorted on both sides because the test does not fix the order in which the
            // merged part lists them.
            Assert.Equal(pieces.Select(p => p.Id).OrderBy(id => id.IntegerValue), PartUtils.GetMergedParts(merged).OrderBy(id => id.IntegerValue));
        }
    }
}
