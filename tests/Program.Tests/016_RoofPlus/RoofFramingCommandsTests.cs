using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.RoofPlus;
using Program.Tests._017;
using Program.Tests._019;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>Roofs framed by the roof tool's framing commands.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class RoofFramingCommandsTests : RoofPlusCommands
    {
        // A roof 10 along the eave, rising 3 over 6.
        private readonly XYZ[] corners = { new XYZ(0, 0, 3), new XYZ(10, 0, 3), new XYZ(10, 6, 6), new XYZ(0, 6, 6) };

        /// <summary>
        /// The roof, its top face and the layers of its type from the top, each linked as its kind to a configuration
        /// of timber members 2 apart.
        /// </summary>
        private RoofBase Roof(out PlanarFace face, params (double Width, MaterialFunctionAssignment Function, FrameLayerType Kind)[] layers)
        {
            Core.SetStaticFieldsAndDirectories(Doc);
            var config = FramedWalls.TimberConfig(Doc, out var timber);
            timber.Family.FamilyPlacementType = FamilyPlacementType.CurveDrivenStructural;
            timber.Family.StructuralMaterialType = StructuralMaterialType.Wood;
            timber.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set("Rafter");
            config.Persist();
            var type = new RoofType(Doc) { Name = "Roof type" };
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers
                .Select(x => new CompoundStructureLayer(x.Width, x.Function, Walls.Material(Doc, "Timber"))).ToList()));
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            for (int i = 0; i < layers.Length; i++)
            {
                // The first row is the virtual layer over the structure.
                links.LayerInfo[i + 1].FramingLayerType = layers[i].Kind;
                links.LayerInfo[i + 1].CreateWall = true;
                links.LayerInfo[i + 1].ConfigurationName = "Wood";
                links.LayerInfo[i + 1].ConfigurationGUID = config.GUID;
            }
            links.PersistOn(type);
            var top = new CurveLoop();
            for (int i = 0; i < 4; i++)
            {
                top.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            }
            face = new PlanarFace(Plane.CreateByThreePoints(corners[0], corners[1], corners[2]), new[] { top });
            var roof = new RoofBase(Doc) { RoofType = type, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Roofs) };
            roof.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[] { face }, null, 1) });
            return roof;
        }

        /// <summary>The end points of the members, each as its depth under the roof's top face.</summary>
        private double[] Depths(PlanarFace face) => FramedWalls.Members(Doc)
            .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Select(x => Math.Round((corners[0] - x).DotProduct(face.FaceNormal), 6)).ToArray();

        [Fact]
        public void Framing_a_selected_roof_lays_plates_along_eave_and_ridge_and_rafters_up_the_slope_in_the_middle_of_its_linked_layer()
        {
            var roof = Roof(out var face, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));

            Assert.Equal(new[] { 0.25 }, Depths(face).Distinct());
            var members = FramedWalls.Members(Doc);
            var plates = members.Where(x => x.Direction.CrossProduct(XYZ.BasisX).IsZeroLength()).OrderBy(x => x.GetEndPoint(0).Z).ToArray();
            Assert.Equal(2, plates.Length);
            Assert.True(plates[1].GetEndPoint(0).Z - plates[0].GetEndPoint(0).Z > 2.5);
            var rafters = members.Except(plates).OrderBy(x => x.GetEndPoint(0).X).ToArray();
            Assert.All(rafters, x => Assert.True(x.Direction.IsAlmostEqualTo((corners[2] - corners[1]).Normalize())));
            Assert.Equal(new[] { 2.0, 2, 2 }, rafters.Skip(1).Select((x, i) => Math.Round(x.GetEndPoint(0).X - rafters[i].GetEndPoint(0).X, 6)));
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }

        [Fact]
        public void Framing_the_additional_layers_of_a_selected_roof_frames_its_secondary_layer_and_leaves_its_main_frame_layer()
        {
            var roof = Roof(out var face, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame),
                (0.2, MaterialFunctionAssignment.Substrate, FrameLayerType.SecondaryFrame));

            Assert.Equal(Result.Succeeded, Run("cFrameAllAditionalLayers", roof));

            // The middle of the secondary layer.
            Assert.Equal(new[] { 0.6 }, Depths(face).Distinct());
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }
    }
}
