using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils.PartUtilities;
using Xunit;
using static Program.Tests._017.Walls;

namespace Program.Tests._017
{
    public class PartsTests
    {
        private readonly Document doc = new Document();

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
            PartUtils.DivideParts(doc, new[] { studs.Id }, new List<ElementId>(), new List<Curve> { Line.CreateBound(new XYZ(6, -1, 0), new XYZ(6, 1, 0)) }, ElementId.InvalidElementId);

            var pieces = wall.GetAllParts().Where(p => p.GetPartsMostParentPart() == studs).ToList();

            Assert.True(studs.IsPartSplit());
            Assert.Equal(2, pieces.Count);
            Assert.False(pieces[0].IsPartSplit());
            Assert.Same(wall, pieces[0].GetPartsHost());
            Assert.Equal(4, wall.GetAllParts().Count);

            PartUtilities.HidePart(pieces[0], true);
            Assert.True(pieces[0].IsPartExcluded());

            wall.ResetPartsToOriginal();
            Assert.Empty(wall.GetAllParts());
            Assert.Equal(3, wall.CreateParts().Count);
        }
    }
}
