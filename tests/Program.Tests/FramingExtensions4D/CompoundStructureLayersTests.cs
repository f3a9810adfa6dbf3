/*
 * Tests how a wall type's compound structure is turned into ordered layers, listed from the
 * exterior, with their position relative to the core. It covers how framed layers of one material
 * are kept apart, and the virtual layers added while the static IsFramingTool flag is on. It also
 * covers the single virtual layer for a type without layers and the curve along the middle of the
 * core. Types and walls come from the shared Walls helpers. The flag is static, so the test that
 * sets it resets it in a finally block.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    public class CompoundStructureLayersTests
    {
        private readonly Document doc = new Document();

        [Fact]
        public void AWallTypesLayersAreReadFromTheExteriorWithTheirPlaceAroundTheCore()
        {
            // Layers are passed exterior first: a finish, the structure core, then an interior
            // finish.
            var type = WallType(doc,
                (0.05, MaterialFunctionAssignment.Finish1, Material(doc, "Siding")),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")),
                (0.04, MaterialFunctionAssignment.Finish2, Material(doc, "Gypsum")));

            var layers = HostObjectProfileUtilities.GetAllLayers(type);

            Assert.Equal(new[] { 0, 1, 2 }, layers.Select(l => l.LayerIndex));
            // Only the layer before the core counts as exterior from it, and only the structure
            // layer lies inside the core boundary.
            Assert.Equal(new[] { true, false, false }, layers.Select(l => l.IsExteriorFromCore));
            Assert.Equal(new[] { false, true, false }, layers.Select(l => l.IsInCoreBoundary));
            Assert.Equal("Studs", layers[1].GetMaterialName(doc));
            // With IsFramingTool at its default of false, no virtual layers are added.
            Assert.False(layers.Any(l => l.IsVirtualLayer()));
        }

        [Fact]
        public void LayersOfOneMaterialOnBothSidesOfTheCoreAreFramedLayersOfTheirOwn()
        {
            var gypsum = Material(doc, "Gypsum");
            var type = WallType(doc,
                (0.04, MaterialFunctionAssignment.Finish1, gypsum),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")),
                (0.04, MaterialFunctionAssignment.Finish2, gypsum));
            var layers = HostObjectProfileUtilities.GetAllLayers(type);
            var framed = new LayerFrames();

            framed.AddUpdate(new HostObjectLayerForConfig(doc, layers[0]));
            framed.AddUpdate(new HostObjectLayerForConfig(doc, layers[2]));
            // Adding layer 0 a second time updates its entry instead of adding one, so two framed
            // layers remain. The two gypsum layers, one on each side, stay separate despite
            // sharing a material.
            framed.AddUpdate(new HostObjectLayerForConfig(doc, layers[0]));

            Assert.Equal(new[] { true, false }, framed.FramedLayers.Select(l => l.IsExteriorFromCore));
        }

        [Fact]
        public void TheFramingToolAddsVirtualLayersOnBothSidesAndNeedsThemWhereTheTypeHasNoLayer()
        {
            var coreAndInterior = WallType(doc,
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")),
                (0.04, MaterialFunctionAssignment.Finish2, Material(doc, "Gypsum")));
            try
            {
                // IsFramingTool is static and shared by every caller, which is why the finally
                // block turns it off again.
                HostObjectProfileUtilities.IsFramingTool = true;
                var layers = HostObjectProfileUtilities.GetAllLayers(coreAndInterior);

                // The type's 2 layers plus one virtual layer on each side give 4.
                Assert.Equal(4, layers.Count);
                Assert.True(layers.First().IsAdditionalExternalVirtualLayer());
                Assert.True(layers.Last().IsAdditionalInternalVirtualLayer());
                Assert.True(CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(layers.Last().Layer.MaterialId));
                // The type has nothing outside its core, so an external virtual layer is needed.
                // It has an interior finish, so no internal one is.
                Assert.True(HostObjectProfileUtilities.IsAdditionalVirtualExternalLayerNeeded(coreAndInterior));
                Assert.False(HostObjectProfileUtilities.IsAdditionalVirtualInternalLayerNeeded(coreAndInterior));
            }
            finally
            {
                HostObjectProfileUtilities.IsFramingTool = false;
            }

            // With the flag off, only the type's own 2 layers are returned again.
            Assert.Equal(2, HostObjectProfileUtilities.GetAllLayers(coreAndInterior).Count);
            Assert.False(HostObjectProfileUtilities.IsAdditionalVirtualLayersNeeded(coreAndInterior));
        }

        [Fact]
        public void ATypeWithoutLayersIsOneCurtainWallLayerAsWideAsTheType()
        {
            var curtain = new WallType(doc) { Kind = WallKind.Curtain, Width = 0.25 };

            // A curtain wall type with no layers yields one virtual layer with a dummy material
            // id, the full 0.25 width of the type, and an empty material name.
            var layer = Assert.Single(HostObjectProfileUtilities.GetAllLayers(curtain));

            Assert.True(CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(layer.Layer.MaterialId));
            Assert.True(layer.IsVirtualLayer());
            Assert.Equal(0.25, layer.Layer.Width);
            Assert.Equal(string.Empty, layer.GetMaterialName(doc));
        }

        [Fact]
        public void TheCoreCurveRunsInTheMiddleOfTheCoreAndTellsItsWidth()
        {
            var type = WallType(doc,
                (0.2, MaterialFunctionAssignment.Finish1, Material(doc, "Siding")),
                (0.1, MaterialFunctionAssignment.Membrane, Material(doc, "Wrap")),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);

            var curve = HostObjectProfileUtilities.GetCoreLayerCurve(wall, out double coreWidth);

            // The core is the structure layer: 0.3 wide, its middle 0.45 from the exterior face,
            // which lies 0.3 from the location line: 0.15 behind the line.
            Assert.Equal(0.3, coreWidth, 9);
            // The negative factor moves the curve against the wall's orientation. Both ends move
            // by the same amount, so the curve stays parallel to the 10-long location line.
            var expected = wall.Orientation * -0.15;
            Assert.True(curve.GetEndPoint(0).IsAlmostEqualTo(expected));
            Assert.True(curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0, 0) + expected));

            double thickness = 0;
            bool closed = false;
            // This overload returns the core thickness and a closed flag through ref arguments; it
            // reports closed as true and the same 0.3 width.
            HostObjectProfileUtilities.GetCoreLayerCurve(wall, ref thickness, ref closed, true);
            Assert.True(closed);
            Assert.Equal(0.3, thickness, 9);

            Assert.Equal("Studs", HostObjectProfileUtilities.GetCoreLayer(wall).GetMaterialName(doc));
        }
    }
}
