/*
 * Tests that framing configurations survive a round trip through their XML files. They cover how a
 * wall type's layers are linked to configurations and given a validation result, how a framing
 * service chooses the layers of several walls, and how opening configurations are stored and
 * offered for a wall's bearing kind. The class belongs to an xUnit collection, so it does not run
 * in parallel with other tests in that collection. Walls and materials come from the statically
 * imported Walls helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// Framing configurations written to their files, read back, found for the layers of a wall's
    /// type, and the opening configurations kept beside them.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FramingConfigurationPersistenceTests : UserFolders
    {
        [Fact]
        public void A_saved_configuration_is_read_back_by_its_name_with_its_settings_and_opening_ranges()
        {
            // IsValid is set to true only to show below that it is not stored.
            var saved = new FrameConfigurationInfo("Exterior 45x145") { IsValid = true };
            saved.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
            saved.DefaultWallFrame.SPLM = 2.0;
            saved.DefaultWallFrame.TopOffset = 0.25;
            // After reading, the bearing wall ranges are (0,2) then (2,4), so a (0,2) entry the
            // test never added comes before the added one. The non-bearing walls also hold one
            // range.
            saved.DoorOpeningsRanges.BearingWalls.Ranges.Add(new CobnfigurationFromToItem(2, 4));

            // Persist returns true when it succeeds, and it writes the file named after the
            // configuration plus ".xml" in the repository folder, as checked below.
            Assert.True(saved.Persist());
            // Two read paths are used: the static lookup by name and a repository instance over
            // the same folder. The loop checks both.
            var read = WallPlusConfigRepository.GetConfigurationByName("Exterior 45x145");
            var listed = new WallPlusConfigRepository(WallPlusConfigRepository.GetConfigurationsRepositoryPath()).GetConfiguration("Exterior 45x145");

            Assert.True(File.Exists(Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(), "Exterior 45x145.xml")));
            foreach (var config in new[] { read, listed })
            {
                // The GUID is kept, and layer links depend on it to find the configuration again.
                Assert.Equal(saved.GUID, config.GUID);
                Assert.Equal(ConfigurationType.Wood, config.DefaultCommonFramingSettings.ConfigType);
                Assert.Equal(2.0, config.DefaultWallFrame.SPLM);
                Assert.Equal(0.25, config.DefaultWallFrame.TopOffset);
                Assert.Equal(new[] { (0.0, 2.0), (2.0, 4.0) }, config.DoorOpeningsRanges.BearingWalls.Ranges.Select(x => (x.From, x.To)));
                Assert.Single(config.DoorOpeningsRanges.NonBearingWalls.Ranges);
                // Whether its types are in the project is worked out again, not read.
                Assert.False(config.IsValid);
            }
            // A name with no file gives null.
            Assert.Null(WallPlusConfigRepository.GetConfigurationByName("Interior"));
        }

        [Fact]
        public void A_walls_layer_is_framed_with_the_configuration_its_type_links_it_to_and_a_missing_link_or_configuration_is_reported()
        {
            var doc = new Document();
            // Index 0 is the finish layer and index 1 is the structure layer, so core below is the
            // studs layer, as the material name check confirms.
            var type = WallType(doc, (0.05, MaterialFunctionAssignment.Finish1, Material(doc, "Siding")),
                (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = new FramingHost(Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8));
            var config = new FrameConfigurationInfo("Exterior");
            config.Persist();
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            var core = links.LayerInfo[1];
            core.FramingLayerType = FrameLayerType.Frame;
            core.CreateWall = true;
            // The stale name shows that the lookup goes by GUID and not by name.
            core.ConfigurationName = "Renamed since";
            core.ConfigurationGUID = config.GUID;
            // PersistOn writes the links onto the type. Each later change is persisted again
            // before Framed is called, so the provider can read the new state.
            links.PersistOn(type);
            var repository = new WallPlusConfigRepository(WallPlusConfigRepository.GetConfigurationsRepositoryPath());
            var provider = new LayersToFrameProvider(doc, repository, null);
            // Each call asks the provider again, so each assertion sees the current repository and
            // type.
            FrameLayerData Framed() => Assert.Single(provider.GetLayersToFrame(wall, new[] { FrameLayerType.Frame }));

            // Found by its id though the link keeps an older name.
            Assert.Equal(PreFrameValidationError.Valid, Framed().ValidationResult);
            Assert.Equal(config.GUID, Framed().LayerFramingConfig.GUID);
            Assert.Equal("Studs", Framed().Layer.GetMaterialName(doc));
            // Asking for a Nailer layer on a type without one gives a single entry marked
            // NoLayerTypeInWallType, not an empty list.
            Assert.Equal(PreFrameValidationError.NoLayerTypeInWallType,
                Assert.Single(provider.GetLayersToFrame(wall, new[] { FrameLayerType.Nailer })).ValidationResult);

            // The link still holds the deleted configuration's GUID.
            repository.Delete(config);
            Assert.Equal(PreFrameValidationError.ConfigurationNoLongerExists, Framed().ValidationResult);

            // "None" picked in the layer's list of configurations.
            core.ConfigurationName = FrameConfigurationBase.GetNone().Name;
            core.ConfigurationGUID = FrameConfigurationBase.GetNone().Guid;
            links.PersistOn(type);
            Assert.Equal(PreFrameValidationError.LayerHasNoConfigurationAssigned, Framed().ValidationResult);

            // With "None" still assigned, turning off CreateWall gives LayerFramingIsDisabled, so
            // that result is reported ahead of the missing configuration.
            core.CreateWall = false;
            links.PersistOn(type);
            Assert.Equal(PreFrameValidationError.LayerFramingIsDisabled, Framed().ValidationResult);
        }

        [Fact]
        public void Framing_several_walls_with_a_configuration_takes_the_linked_layer_of_each_wall()
        {
            var doc = new Document();
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var config = new FrameConfigurationInfo("Exterior");
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
            config.Persist();
            var links = new HostObjectAttrbutesAndLayerInfo(type);
            links.LayerInfo[0].FramingLayerType = FrameLayerType.Frame;
            links.LayerInfo[0].CreateWall = true;
            links.LayerInfo[0].ConfigurationName = config.ConfigurationName;
            links.LayerInfo[0].ConfigurationGUID = config.GUID;
            links.PersistOn(type);
            // The two walls run parallel at y = 0 and y = 5, each 10 long and 8 high, on the same
            // linked type.
            var walls = new[] { 0.0, 5 }.Select(y => new FramingHost(Wall(doc, type, new XYZ(0, y, 0), new XYZ(10, y, 0), 8))).ToList();
            var service = new FilteredFramingService(new UIDocument(doc), config, ConfigurationPickMode.ByFrameLayerType, null, ApplyFramingConfigurationSource.Frame);

            var layers = service.GetValidatedLayersToFrame(walls, config, null);

            // The result holds one layer per wall, in the order of the walls.
            Assert.Equal(walls.Select(x => x.ParentHost.Id), layers.Select(x => x.FrameHost.ParentHost.Id));
        }

        /// <summary>The framing service applying a configuration from an opening, its filter of the layers to frame open to the test.</summary>
        private class FromOpening : FilteredFramingService
        {
            /// <summary>
            /// Uses ByFramingConfig pick mode with Opening as the source, unlike the
            /// ByFrameLayerType and Frame pair used above.
            /// </summary>
            public FromOpening(Document doc, FrameConfigurationInfo config)
                : base(new UIDocument(doc), config, ConfigurationPickMode.ByFramingConfig, null, ApplyFramingConfigurationSource.Opening)
            {
            }

            /// <summary>
            /// Exposes the protected ApplyAdditionalFilters so the test can run it over layers it
            /// built itself.
            /// </summary>
            public List<FrameLayerData> Filter(List<FrameLayerData> layers) => ApplyAdditionalFilters(layers, WallPlusConfigRepository.GetConfigurationsRepository());
        }

        [Fact]
        public void Applying_from_an_opening_to_a_wall_without_a_layer_of_the_configurations_kind_keeps_the_wall_for_the_validation_report()
        {
            var doc = new Document();
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var wall = new FramingHost(Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8));
            var config = new FrameConfigurationInfo("Nailer");
            // A WoodNailer configuration on a type that only has a structure layer, so the wall
            // has no layer of this kind.
            config.DefaultCommonFramingSettings.ConfigType = ConfigurationType.WoodNailer;
            var layers = new ApplyLayersToFrameProvider(doc, WallPlusConfigRepository.GetConfigurationsRepository(), null).GetLayersToFrame(wall, config);

            // The filter keeps the failed layer instead of dropping it, so the wall still reaches
            // the validation report.
            var kept = Assert.Single(new FromOpening(doc, config).Filter(layers));

            Assert.Equal(PreFrameValidationError.NoLayerTypeInWallType, kept.ValidationResult);
            Assert.Same(wall, kept.FrameHost);
        }

        [Fact]
        public void An_opening_is_offered_the_configurations_of_its_kind_and_material_kept_for_its_walls_bearing_kind()
        {
            var doc = new Document();
            var type = WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Material(doc, "Studs")));
            var bearing = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // Only this wall is marked structural, so the two walls give different bearing kinds.
            bearing.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).Set(1);
            var partition = Wall(doc, type, XYZ.Zero, new XYZ(0, 10, 0), 8);
            var frame = new TotalFrame { DefaultFrameInfo = new FrameConfigurationInfo("Exterior") };
            // Each key is made from a wall and an opening type, so the bearing wall and the
            // partition get separate storage for doors.
            var bearingDoors = frame.GetFrameConfigurationData(new FramingHost(bearing), WallOpeningType.Door);
            var partitionDoors = frame.GetFrameConfigurationData(new FramingHost(partition), WallOpeningType.Door);
            new FrameInfoOpeningConfig { ConfigurationName = "Door 900", OpeningType = WallOpeningType.Door }.Persist(bearingDoors);
            // The window and the steel door are stored under the bearing door key. The offered
            // list below filters out the window by opening type and the steel door by material.
            new FrameInfoOpeningConfig { ConfigurationName = "Window 1200", OpeningType = WallOpeningType.Window }.Persist(bearingDoors);
            new FrameInfoOpeningConfig { ConfigurationName = "Steel door", OpeningType = WallOpeningType.Door, MeterialType = StructuralMaterialType.Steel }.Persist(bearingDoors);
            new FrameInfoOpeningConfig { ConfigurationName = "Partition door", OpeningType = WallOpeningType.Door }.Persist(partitionDoors);
            // The repository reads the key's folder and asks for the Wood material and the key's
            // opening type.
            string[] Offered(FrameConfigurationData key) =>
                new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(key, true), null,
                    StructuralMaterialType.Wood, new BeamTypesCahce(), key.OpeningType, true).GetConfigBaseInfo().Select(x => x.ConfigurationName).ToArray();

            Assert.Equal(new[] { "Door 900" }, Offered(bearingDoors));
            Assert.Equal(new[] { "Partition door" }, Offered(partitionDoors));
            // Get by name still finds the window stored under the door key, with its own opening
            // type.
            Assert.Equal(WallOpeningType.Window, FrameInfoOpeningConfig.Get(bearingDoors, "Window 1200").OpeningType);
        }
    }
}
