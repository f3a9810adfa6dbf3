/*
 * Checks the static settings the framing reads. ToolSettings are persisted, read back, and copied
 * into GLOBAL_SETTINGS by SetSettingsToStaticFields, where null switches take defaults.
 * GLOBAL_STATE's frame host type, wall plus type and tool flag decide which frame, layer and
 * configuration types are offered, and GLOBAL_PARAMETERS' display unit picks the type name
 * generator. Because all of this is static, the tests share an xUnit collection, so they don't run
 * in parallel, and each test resets the fields when it is disposed.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The global settings the framing reads: the user's tool settings and what the tool in use allows.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class GlobalSettingsTests : UserFolders
    {
        /// <summary>
        /// Restores the static state these tests change: wall framing, the wood and steel tool, the
        /// tool flag off, imperial units and the switch values written below; base.Dispose runs
        /// last.
        /// </summary>
        public override void Dispose()
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            GLOBAL_STATE.WPT = WallPlusType.WoodAndSteel;
            GLOBAL_STATE.IsRalvolixTool = false;
            GLOBAL_PARAMETERS.DUT = DisplayUnit.IMPERIAL;
            // Writing settings through SetSettingsToStaticFields also resets the matching
            // GLOBAL_SETTINGS fields.
            new ToolSettings { DissallowJoins = false, AutoAllignCripplesWithStuds = true, AllowFirstLastSpacingBiggerThenStudSpacing = true }.SetSettingsToStaticFields(null);
            base.Dispose();
        }

        [Fact]
        public void The_saved_tool_settings_are_read_into_the_global_settings_and_unset_switches_take_their_defaults()
        {
            // The settings are saved with Persist and read back with GetConfig before they reach
            // the static fields.
            new ToolSettings
            {
                DissallowJoins = false, MitterTopBottomPlates = true, AutoAllignCripplesWithStuds = false,
                RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Flip, AllowToCreateNewTypes = true, EnableMainAssemblyAndCopiesSystem = true
            }.Persist();

            ToolSettings.GetConfig().SetSettingsToStaticFields(null);

            Assert.False(GLOBAL_SETTINGS.DISALLOW_JOINS);
            Assert.True(GLOBAL_SETTINGS.MITTER_TOP_BOTTOM_PLATES);
            Assert.False(GLOBAL_SETTINGS.AUTO_ALLIGN_CRIPPLES_WITH_STUDS);
            Assert.Equal(RightSideRotateType.Flip, GLOBAL_SETTINGS.RIGHT_SIDE_ROTATE_TYPE);
            // AllowToCreateNewTypes lands in AutomaticallyCreateNewTypes, and
            // EnableMainAssemblyAndCopiesSystem lands in EnableMainAssemblyAndCopiesMode.
            Assert.True(GLOBAL_SETTINGS.AutomaticallyCreateNewTypes);
            Assert.True(GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode);

            // Unset switches fall back to their defaults: joins disallowed, plates not mitered,
            // and cripples aligned with studs.
            new ToolSettings { DissallowJoins = null, MitterTopBottomPlates = null, AutoAllignCripplesWithStuds = null }.SetSettingsToStaticFields(null);

            Assert.True(GLOBAL_SETTINGS.DISALLOW_JOINS);
            Assert.False(GLOBAL_SETTINGS.MITTER_TOP_BOTTOM_PLATES);
            Assert.True(GLOBAL_SETTINGS.AUTO_ALLIGN_CRIPPLES_WITH_STUDS);
        }

        [Fact]
        public void The_tool_in_use_decides_which_frame_and_layer_types_are_offered()
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            GLOBAL_STATE.WPT = WallPlusType.Wood;
            // For a wall frame on the wood tool, exactly NONE and Steel are disabled, in that
            // order.
            Assert.Equal(new[] { ConfigurationType.NONE, ConfigurationType.Steel }, GLOBAL_SETTINGS.GetDisabledFrameTypesForTool().ToArray());
            Assert.Empty(GLOBAL_SETTINGS.GetDisabledLayerTypes());
            Assert.Contains(ConfigurationType.WoodLog, GLOBAL_SETTINGS.GetAvailableConfigurationTypes());

            GLOBAL_STATE.WPT = WallPlusType.Steel;
            // With the steel tool and the IsRalvolixTool flag together, siding frames and batting
            // layers are disabled, and batting drops out of the available configurations.
            GLOBAL_STATE.IsRalvolixTool = true;
            Assert.Contains(ConfigurationType.Siding, GLOBAL_SETTINGS.GetDisabledFrameTypesForTool());
            Assert.Contains(FrameLayerType.Batting, GLOBAL_SETTINGS.GetDisabledLayerTypes());
            Assert.DoesNotContain(ConfigurationType.Batting, GLOBAL_SETTINGS.GetAvailableConfigurationTypes());

            // Floor framing on the concrete tool disables wood framing and the Frame layer type
            // while leaving siding enabled.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            GLOBAL_STATE.WPT = WallPlusType.Concrete;
            var disabled = GLOBAL_SETTINGS.GetDisabledFrameTypesForTool();
            Assert.Contains(ConfigurationType.Wood, disabled);
            Assert.DoesNotContain(ConfigurationType.Siding, disabled);
            Assert.Contains(FrameLayerType.Frame, GLOBAL_SETTINGS.GetDisabledLayerTypes());
        }

        [Fact]
        public void The_steel_tool_names_new_types_in_the_units_the_project_shows()
        {
            GLOBAL_STATE.WPT = WallPlusType.Steel;
            GLOBAL_PARAMETERS.DUT = DisplayUnit.METRIC;
            // A metric display unit gives the metric metal name generator, and an imperial one
            // gives the imperial generator.
            Assert.IsType<MetalMetricTypeNameGenerator>(TypeNameGeneratorFactory.Create());

            GLOBAL_PARAMETERS.DUT = DisplayUnit.IMPERIAL;
            Assert.IsType<MetalImperialTypeNameGenerator>(TypeNameGeneratorFactory.Create());
        }
    }
}
