/*
 * Tests the path settings controller against a fresh temp folder. One test migrates a legacy flat
 * settings file to the current file, and the other checks what happens with no file at all. Each
 * Controller call makes a new controller, so any state shared between calls can only come through
 * the files on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.Services;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model;
using Xunit;

namespace Program.Tests.CommonControls
{
    public class ConfigurePathsTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, removed in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "007-paths-" + Guid.NewGuid().ToString("N"));

        private ConfigurePathsController Controller() => ConfigurePathsController.Create()
            .SetDirectoryPath(_dir)
            .SetInitialPersonalPath(Path.Combine(_dir, "Personal"));

#pragma warning disable CS0618
        [Fact]
        public void AnOldFlatPathFileIsMigratedOnceAndItsSelectedLocationBecomesActive()
        {
            Directory.CreateDirectory(_dir);
            // The legacy file selects Shared; SharedPath4 holds only spaces and adds no entry to
            // the migrated list.
            var legacy = new ConfigurationPathConfig
            {
                Personal = false,
                PersonalPath = Path.Combine(_dir, "Mine"),
                Shared = true,
                SharedPath = Path.Combine(_dir, "Company"),
                SharedPath2 = Path.Combine(_dir, "Net2"),
                SharedPath4 = "  ",
            };
            using (var writer = new StreamWriter(Path.Combine(_dir, "ConfigurationsPathSettings.xml")))
                new XmlSerializer(typeof(ConfigurationPathConfig)).Serialize(writer, legacy);

            // Reading through one controller migrates the file, and a second controller then finds
            // Company active from the migrated file.
            var settings = Controller().GetSettings();

            Assert.Equal(new[] { PathType.Personal, PathType.Shared, PathType.SharedNetwork }, settings.Configs.Select(x => x.Type).ToArray());
            Assert.Equal(Path.Combine(_dir, "Company"), Controller().GetActiveLocation());
            // The migrated settings were written in the current format and the active folder made.
            Assert.True(File.Exists(Path.Combine(_dir, "PathConfigurationV2.xml")));
            Assert.True(Directory.Exists(Path.Combine(_dir, "Company")));
        }
#pragma warning restore CS0618

        [Fact]
        public void WithoutAnyFileTheInitialPersonalPathIsActiveAndNothingIsSavedUntilAsked()
        {
            var controller = Controller();

            // With no file the initial personal path is active and nothing is written.
            Assert.Equal(Path.Combine(_dir, "Personal"), controller.GetActiveLocation());
            Assert.False(File.Exists(Path.Combine(_dir, "PathConfigurationV2.xml")));
            // With SetInitIfEmpty(false) there are no default settings, so GetSettings gives null.
            Assert.Null(Controller().SetInitIfEmpty(false).GetSettings());

            var saved = controller.GetSettings();
            saved.Configs[0].PathText = Path.Combine(_dir, "Elsewhere");
            // Saving an edited copy persists it, and a new controller's repository loads the
            // changed path.
            controller.SaveSettings(saved);
            Assert.Equal(Path.Combine(_dir, "Elsewhere"), Controller().ConstructRepository().Load().GetPath());
        }

        public void Dispose()
        {
            // Checked first because a test may finish without the folder ever being created.
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }
    }
}
