/*
 * Saves part configurations into the split-parts configuration folder and reads them back through
 * the repository. It covers a configuration saved by Persist, an older hand-written file using the
 * old offsets element, and a file with no opening settings. The xUnit collection keeps these tests
 * from running in parallel with the others that share the same settings.
 */
using System;
using System.IO;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Utilities.AppDomainUtils;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>Part (paneling) configurations saved to their folder and read back by their repository.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class PartConfigurationStorageTests : UserFolders
    {
        [Fact]
        public void A_saved_part_configuration_is_read_back_with_its_settings_and_an_older_file_gets_its_opening_ranges()
        {
            var saved = new PartConfigurationVM { ConfigurationName = "Wall boards" };
            saved.SheatingDimensionSettings.Horizontal = new SheetDimensions { Length = 8, Width = 4 };
            saved.SplitSettings.SplitS = new EltaTo.SplitExtentions.SplitSettings { SplitByFixedNumber = 3 };
            // Persist writes the configuration into the folder, and the repository reads it back
            // from there.
            saved.Persist();
            // This hand-written file uses the old AdditionalOpeningOffsets element instead of
            // opening settings.
            File.WriteAllText(Path.Combine(GLOBAL_PARAMETERS.GetSplitPartsConfigPath(), "Old boards.xml"),
                "<PartConfigurationVM><ConfigurationName>Old boards</ConfigurationName>" +
                "<AdditionalOpeningOffsets><Offset><TopOffset>0.25</TopOffset></Offset></AdditionalOpeningOffsets></PartConfigurationVM>");

            // The repository is fetched only after both files exist in the folder.
            var repository = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();

            var read = repository.GetConfiguration("Wall boards");
            // The GUID and the nested settings survive the save and the read.
            Assert.Equal(saved.GUID, read.GUID);
            Assert.Equal(4, read.SheatingDimensionSettings.Horizontal.Width);
            Assert.Equal(3, read.SplitSettings.SplitS.SplitByFixedNumber);
            var old = repository.GetConfiguration("Old boards");
            // The old file's TopOffset of 0.25 shows up in the first window range.
            Assert.Equal(0.25, old.OpeningsSettings.Window.OpeningLayerSettings[0].TopOffset);
        }

        [Fact]
        public void A_part_configuration_file_without_opening_settings_is_read_with_one_default_opening_range()
        {
            File.WriteAllText(Path.Combine(GLOBAL_PARAMETERS.GetSplitPartsConfigPath(), "Plain boards.xml"),
                "<PartConfigurationVM><ConfigurationName>Plain boards</ConfigurationName></PartConfigurationVM>");

            var read = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository().GetConfiguration("Plain boards");

            // A file with no opening settings at all still gets exactly one door range, with
            // TopOffset 0.
            var range = Assert.Single(read.OpeningsSettings.Door.OpeningLayerSettings);
            Assert.Equal(0, range.TopOffset);
        }
    }
}
