/*
 * Runs the roof tool's framing commands on a roof built from layers, each given as a thickness, a
 * material function and a frame-layer type, and then checks the members they lay. Depths measures
 * each member end along the top face's normal from Corners[0]. So a single distinct depth means
 * every member lies in one plane, the middle of the layer that was framed. Each command test also
 * checks that the roof ends up with exactly one stored frame. One test calls
 * FilteredFramingService directly instead of running a command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.FramingExtensions4D;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>Roofs framed by the roof tool's framing commands.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class RoofFramingCommandsTests : FramedRoofCommands
    {
        /// <summary>The end points of the members, each as its depth under the roof's top face.</summary>
        private double[] Depths(PlanarFace face) => FramedWalls.Members(Doc)
            .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Select(x => Math.Round((Corners[0] - x).DotProduct(face.FaceNormal), 6)).ToArray();

        /// <summary>A roof of a main frame layer 0.5 thick over a secondary frame layer 0.2 thick.</summary>
        private RoofBase TwoLayerRoof(out PlanarFace face) => Roof(out face, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame),
            (0.2, MaterialFunctionAssignment.Substrate, FrameLayerType.SecondaryFrame));

        [Fact]
        public void Framing_a_selected_roof_lays_plates_along_eave_and_ridge_and_rafters_up_the_slope_in_the_middle_of_its_linked_layer()
        {
            var roof = Roof(out var face, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));

            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));

            // 0.25 is half of the 0.5 frame layer, so every member end sits in the layer's middle
            // plane.
            Assert.Equal(new[] { 0.25 }, Depths(face).Distinct());
            var members = FramedWalls.Members(Doc);
            // Plates are the members parallel to the X axis, that is, along the eave. Ordering
            // them by Z puts the eave plate first and the ridge plate second.
            var plates = members.Where(x => x.Direction.CrossProduct(XYZ.BasisX).IsZeroLength()).OrderBy(x => x.GetEndPoint(0).Z).ToArray();
            Assert.Equal(2, plates.Length);
            // The ridge plate must sit more than 2.5 above the eave plate.
            Assert.True(plates[1].GetEndPoint(0).Z - plates[0].GetEndPoint(0).Z > 2.5);
            var rafters = members.Except(plates).OrderBy(x => x.GetEndPoint(0).X).ToArray();
            // Each rafter runs along Corners[1] to Corners[2], straight up the slope.
            Assert.All(rafters, x => Assert.True(x.Direction.IsAlmostEqualTo((Corners[2] - Corners[1]).Normalize())));
            // Skip(1) with the index pairs each rafter with the one before it (rafters[i]). This
            // checks gaps of 2 between the four rafters.
            Assert.Equal(new[] { 2.0, 2, 2 }, rafters.Skip(1).Select((x, i) => Math.Round(x.GetEndPoint(0).X - rafters[i].GetEndPoint(0).X, 6)));
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }

        [Fact]
        public void Applying_a_configuration_from_an_opening_to_a_roof_without_a_layer_of_its_kind_reports_a_failure()
        {
            var roof = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            var config = WallPlusConfigRepository.GetConfigurationByName("Wood");
            // The configuration is given the nailer type and is applied as from an opening, while
            // the roof has only a Frame layer.
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.WoodNailer;
            var service = new FilteredFramingService(UiApp.ActiveUIDocument, config, ConfigurationPickMode.ByFramingConfig, null, ApplyFramingConfigurationSource.Opening);

            Assert.Equal(Result.Failed, service.FrameHostObjects(new List<FramingHost> { new FramingHost(roof) }, config, out var frames));
            // The failure returns no frames at all.
            Assert.Empty(frames);
        }

        [Fact]
        public void Framing_the_additional_layers_of_a_selected_roof_frames_its_secondary_layer_and_leaves_its_main_frame_layer()
        {
            var roof = TwoLayerRoof(out var face);

            Assert.Equal(Result.Succeeded, Run("cFrameAllAditionalLayers", roof));

            // The middle of the secondary layer.
            Assert.Equal(new[] { 0.6 }, Depths(face).Distinct());
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }

        [Fact]
        public void Framing_a_selected_roof_by_the_first_frame_command_frames_its_main_frame_layer_and_leaves_its_secondary_layer()
        {
            var roof = TwoLayerRoof(out var face);

            Assert.Equal(Result.Succeeded, Run("cFrameWallEnds", roof));

            // The depth of 0.25 is the middle of the 0.5 main layer, so nothing was laid in the
            // 0.2 secondary layer below it.
            Assert.Equal(new[] { 0.25 }, Depths(face).Distinct());
            Assert.Single(new FramingHost(roof).GetTotalFramesFromElement());
        }
    }
}
