/*
 * Tests check that two configuration files are written to a folder and read back from it: the
 * default configuration name, category and group, and the list of copied configuration ids. A
 * missing file, or one that is not XML, must give empty values rather than null. Each test
 * instance gets its own new temp folder, which Dispose deletes recursively.
 */
using System;
using System.IO;
using EltaTo.Revit.Extentions.Common.ConfigurationFiles;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class ConfigurationFilesTests : IDisposable
    {
        /// <summary>
        /// A GUID-based folder name keeps each test's files apart from every other test's.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "configs_" + Guid.NewGuid().ToString("N"));

        public ConfigurationFilesTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ConfigurationFilesAreWrittenAndReadBackFromTheirFolder()
        {
            new DefaultConfigurationNameAndCategoryProvider { ConfigurationName = "Walls A", CategoryName = "Walls", GroupName = "Shell" }.Persist(_dir);
            new ExistingConfigurationsInDir { ConfigurationsGUIDS = { "g1", "g2" } }.Pesist(_dir);

            var defaults = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_dir);
            var copied = ExistingConfigurationsInDir.GetFromDirectory(_dir);

            Assert.Equal(("Walls A", "Walls", "Shell"), (defaults.ConfigurationName, defaults.CategoryName, defaults.GroupName));
            Assert.Equal(new[] { "g1", "g2" }, copied.ConfigurationsGUIDS);
            // The list of copied ids is stored in "_CopiedConfigs.txt" in the folder.
            Assert.True(File.Exists(Path.Combine(_dir, "_CopiedConfigs.txt")));
        }

        [Fact]
        public void AMissingOrBrokenFileGivesEmptyValuesNotNull()
        {
            // Only the copied-configs file is broken on purpose, and the defaults file does not
            // exist at all, so both failure cases are covered.
            File.WriteAllText(Path.Combine(_dir, ExistingConfigurationsInDir.FileName), "not xml");

            var defaults = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_dir);
            var copied = ExistingConfigurationsInDir.GetFromDirectory(_dir);

            Assert.Equal("", defaults.ConfigurationName);
            Assert.Empty(copied.ConfigurationsGUIDS);
        }
    }
}
