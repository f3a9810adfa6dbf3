/*
 * Checks part configurations as the framing reads and saves them. Old offsets and the minimal
 * opening width are moved into width ranges, and only the ranges are saved. Both sheet sizes are
 * needed for the dimensions to be valid. A configuration changed for one part is renamed as an
 * edited copy.
 */
using System.Linq;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.SerializationUtils;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// Part (paneling) configurations as the framing reads and saves them, their settings saved one by one.
    /// </summary>
    public class PartConfigurationTests
    {
        /// <summary>
        /// Read deserializes XML into the given type, so each test can build settings from
        /// old-style XML and read saved output back.
        /// </summary>
        private static T Read<T>(string xml) => (T)Serializer.DeserializeXml(xml, typeof(T), false);

        [Fact]
        public void An_older_part_configuration_takes_its_opening_ranges_from_the_old_offsets_and_minimal_width_and_saves_only_the_ranges()
        {
            // The old layout splits horizontally on the opening side with a minimal width of 3,
            // and the old offset has a TopOffset of 0.25.
            var config = new PartConfigurationVM
            {
                SheatingLayoutSettings = Read<SheathingLayout>("<SheathingLayout><HorizontalSplitOnOpeningSide>true</HorizontalSplitOnOpeningSide><MinimalWidthOfOpeningForSplit>3</MinimalWidthOfOpeningForSplit></SheathingLayout>"),
                ObsoleteAdditionalOpeningOffsets = Read<SheathingOpeningLayerSettings>("<SheathingOpeningLayerSettings><Offset><TopOffset>0.25</TopOffset></Offset></SheathingOpeningLayerSettings>"),
            };

            config.MigrateObsoleteOpeningOffsetsSettings();

            var ranges = config.OpeningsSettings.Window.OpeningLayerSettings;
            // The minimal width of 3 cuts the window ranges into 0 to 3 and 3 to the default upper
            // width.
            Assert.Equal(new[] { 0d, 3d }, ranges.Select(x => x.FromWidth));
            Assert.Equal(new[] { 3d, OpeningWidthSettings.DefaultToWidth }, ranges.Select(x => x.ToWidth));
            // Every door range takes the old split flag and the old top offset.
            Assert.All(config.OpeningsSettings.Door.OpeningLayerSettings, x => Assert.True(x.IsApplyHorizontalSplit && x.TopOffset == 0.25));
            // After the move, the minimal width is no longer written out, so reading the saved XML
            // gives null.
            Assert.Null(Read<SheathingLayout>(Serializer.SerializeXml(config.SheatingLayoutSettings)).MinimalWidthOfOpeningForSplit);
            // The saved opening settings hold only the new ranges, each with 0.25, and the old
            // Offset reads back as null.
            var read = Read<PanelingAdditionalOpeningOffset>(Serializer.SerializeXml(config.OpeningsSettings));
            Assert.Equal(new[] { 0.25, 0.25 }, read.Opening.OpeningLayerSettings.Select(x => x.TopOffset));
            Assert.Null(read.Opening.Offset);
        }

        [Fact]
        public void A_part_configuration_needs_both_sizes_of_its_sheets_and_keeps_one_layout_for_every_join()
        {
            var config = new PartConfigurationVM();
            config.SheatingDimensionSettings.Horizontal = new SheetDimensions { Length = 8, Width = 4 };
            config.SheatingDimensionSettings.Vertical = new SheetDimensions { Length = 9, Width = 4 };
            // The part is built with a null first argument and the Paneling layer type.
            var part = new PartOrSheathingConfiguration(null, config, FrameLayerType.Paneling);

            Assert.True(part.IsDimensionsValid());
            // GetSheathingLayout returns the configuration's own layout object, not a copy.
            Assert.Same(config.SheatingLayoutSettings, part.GetSheathingLayout(null));
            // Clearing one width makes the dimensions invalid, so every length and width is
            // needed.
            config.SheatingDimensionSettings.Horizontal.Width = null;
            Assert.False(part.IsDimensionsValid());
        }

        [Fact]
        public void A_configuration_changed_for_one_part_is_named_as_an_edited_copy_once()
        {
            // The name starts with the instance prefix, "Instance of - ".
            var config = new PartConfigurationVM { ConfigurationName = "Instance of - Wall boards" };
            var guid = config.GUID;
            var part = new PartOrSheathingConfiguration(null, config, FrameLayerType.Paneling);

            // The first call swaps the prefix for a name that starts with "Wall boards (" and
            // gives the configuration a new GUID. The second call leaves that name unchanged.
            part.MakePartOrSheatingConfigInstanceNaming(config);
            var edited = config.ConfigurationName;
            part.MakePartOrSheatingConfigInstanceNaming(config);

            Assert.StartsWith("Wall boards (", edited);
            Assert.Equal(edited, config.ConfigurationName);
            Assert.NotEqual(guid, config.GUID);
        }
    }
}
