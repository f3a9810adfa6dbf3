using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// Sheets laid on a framed roof's sheathing layer by its sheathing configuration, and the layer split anew with a
    /// configuration modified for a part or an opening (past the window that edits it).
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SheathingCommandsTests : FramedRoofCommands
    {
        /// <summary>
        /// A sheathing configuration of sheets laid along the rafters, 4 long up the slope and 3 wide, aligned
        /// with the rafters.
        /// </summary>
        private static SheathingConfigurationVM Sheets() => new SheathingConfigurationVM
        {
            ConfigurationName = "Sheets",
            SheatingDimensionSettings = new SheatingDimensions { Vertical = new SheetDimensions { Length = 4, Width = 3 } },
        };

        /// <summary>
        /// A roof of a 0.1 sheathing layer, linked to the configuration (stored), over its 0.5 structure layer; framed (rafters
        /// from 2.075 along the eave, 2 apart), its parts made.
        /// </summary>
        private RoofBase SheathedRoof(SheathingConfigurationVM config, out Part structure)
        {
            var roof = Roof(out _, (0.1, MaterialFunctionAssignment.Substrate, FrameLayerType.Sheeting), (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            config.Persist();
            var links = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(roof.RoofType);
            links.LayerInfo[1].SheathingConfigurationGUID = config.GUID;
            links.PersistOn(roof.RoofType);
            structure = roof.CreateParts().OrderBy(x => x.get_BoundingBox(null).Max.Z).First();
            return roof;
        }

        /// <summary>The sheathing layer's parts.</summary>
        private static Part[] Sheathing(Element roof) => roof.GetAllParts().Where(x => x.get_BoundingBox(null).Max.Z > 5.95).ToArray();

        /// <summary>Where the sheathing layer's parts start along the eave.</summary>
        private static double[] Columns(Element roof) => Sheathing(roof).Select(x => System.Math.Round(x.get_BoundingBox(null).Min.X, 6)).Distinct().OrderBy(x => x).ToArray();

        [Fact]
        public void Applying_sheathing_lays_sheets_of_the_configurations_size_aligned_with_the_rafters_and_leaves_the_structure_whole()
        {
            var roof = SheathedRoof(Sheets(), out var structure);

            Assert.Equal(Result.Succeeded, Run("cApplySheathing", roof));

            Assert.Equal(new[] { 0, 2.075, 4.075, 6.075, 8.075 }, Columns(roof));
            Assert.Equal(10, Sheathing(roof).Length);
            Assert.Equal(new[] { structure.Id }, roof.GetAllParts().Except(Sheathing(roof)).Select(x => x.Id));
        }

        [Fact]
        public void Modifying_the_part_split_splits_the_parts_layer_anew_with_the_configuration_as_modified()
        {
            var config = Sheets();
            // Sheets as long as the slope: one row.
            config.SheatingDimensionSettings.Vertical.Length = 10;
            var roof = SheathedRoof(config, out _);
            Assert.Equal(Result.Succeeded, Run("cApplySheathing", roof));
            var layout = config.SheatingLayoutSettings.OuterSheathing.FirstLayer;
            layout.PerpendicularToStudJoist = true;
            layout.AllignWithStuds = false;
            config.SheatingDimensionSettings.Horizontal = new SheetDimensions { Length = 5, Width = 7 };

            Assert.Equal(Result.Succeeded, RunPastWindow(_ => PartSplitModifyService.ReSplit(Sheathing(roof)[0], new PartOrSheathingConfiguration(config, null, FrameLayerType.Sheeting))));

            Assert.Equal(new[] { 0.0, 5 }, Columns(roof));
            Assert.Equal(2, Sheathing(roof).Length);
        }

        [Fact]
        public void Modifying_the_openings_splits_the_layer_at_the_rafters_nearest_beyond_a_window_its_width_ranges_offsets_away()
        {
            var config = Sheets();
            config.SheatingDimensionSettings.Vertical = null;
            var roof = SheathedRoof(config, out _);
            _ = new FamilyInstance(Doc)
            {
                Host = roof, Category = Category.GetCategory(Doc, BuiltInCategory.OST_Windows),
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(3, 2, 4), Max = new XYZ(3.5, 3, 4.5) }
            };
            config.AdditionalOpeningOffsets.OuterSheathing.Window.FirstLayer.OpeningLayerSettings.Add(new OpeningWidthSettings
            {
                FromWidth = 0, ToWidth = 1, LeftOffset = 0.5, RightOffset = 0.5, VerticalSplitType = SplitVerticalyNearOpeningType.OnNearestStud,
            });

            Assert.Equal(Result.Succeeded, RunPastWindow(_ => PartSplitModifyService.ReSplit(Sheathing(roof)[0], new PartOrSheathingConfiguration(config, null, FrameLayerType.Sheeting))));

            Assert.Equal(new[] { 0, 2.075, 4.075 }, Columns(roof));
        }
    }
}
