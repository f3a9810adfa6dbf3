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
    /// <summary>The commands that frame chosen kinds of layer of a roof.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class LayerFramingCommandsTests : RoofPlusCommands
    {
        [Fact]
        public void Framing_the_additional_layers_of_a_selected_roof_frames_its_secondary_layer_and_leaves_its_main_frame_layer()
        {
            Core.SetStaticFieldsAndDirectories(Doc);
            var config = FramedWalls.TimberConfig(Doc, out var timber);
            timber.Family.FamilyPlacementType = FamilyPlacementType.CurveDrivenStructural;
            timber.Family.StructuralMaterialType = StructuralMaterialType.Wood;
            timber.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set("Rafter");
            config.Persist();
            // A frame layer 0.5 thick over a secondary frame layer 0.2 thick, both linked to the configuration.
            var type = new RoofType(Doc) { Name = "Roof type" };
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[]
            {
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, Walls.Material(Doc, "Timber")),
                new CompoundStructureLayer(0.2, MaterialFunctionAssignment.Substrate, Walls.Material(Doc, "Battens")),
            }));
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            // The first row is the virtual layer over the structure.
            foreach (var (row, kind) in new[] { (1, FrameLayerType.Frame), (2, FrameLayerType.SecondaryFrame) })
            {
                links.LayerInfo[row].FramingLayerType = kind;
                links.LayerInfo[row].CreateWall = true;
                links.LayerInfo[row].ConfigurationName = "Wood";
                links.LayerInfo[row].ConfigurationGUID = config.GUID;
            }
            links.PersistOn(type);
            var corners = new[] { new XYZ(0, 0, 3), new XYZ(10, 0, 3), new XYZ(10, 6, 6), new XYZ(0, 6, 6) };
            var top = new CurveLoop();
            for (int i = 0; i < 4; i++)
            {
                top.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            }
            var face = new PlanarFace(Plane.CreateByThreePoints(corners[0], corners[1], corners[2]), new[] { top });
            var roof = new RoofBase(Doc) { RoofType = type, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Roofs) };
            roof.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[] { face }, null, 1) });

            Assert.Equal(Result.Succeeded, Run("cFrameAllAditionalLayers", roof));

            // Every member lies in the middle of the secondary layer, 0.6 under the top face.
            var members = FramedWalls.Members(Doc);
            Assert.NotEmpty(members);
            Assert.All(members.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }), x => Assert.Equal(-0.6, (x - corners[0]).DotProduct(face.FaceNormal), 6));
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }
    }
}
