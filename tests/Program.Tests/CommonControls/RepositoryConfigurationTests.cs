/*
 * Tests how configuration files are kept in a folder and chosen through
 * ConfigurationSelectionViewModel. TestConfiguration is the stored type, Defaults supplies the
 * configuration used when none is available, and HideAll is a checker that treats every file found
 * as unusable. Load builds and loads the view model for the "Walls" folder under a unique temp
 * root, so each test sees exactly what earlier Load calls wrote to disk. CurrentRepositoryProvider
 * remembers the chosen configuration by GUID and name; it is tested on its own and through the
 * Ok/Cancel mode. Dispose removes the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Data.Factory.Implemantations;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using Xunit;

namespace Program.Tests.CommonControls
{
    public class TestConfiguration : IXmlConfiguration
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        public bool IsPedefinedConfig { get; set; }
        /// <summary>
        /// Spacing is not part of the interface; it shows that stored values survive saving,
        /// renaming and reloading.
        /// </summary>
        public int Spacing { get; set; }
    }

    public class RepositoryConfigurationTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "007-repository-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Matches the folder name passed to the factory in Load, so tests can check the files the
        /// view model writes.
        /// </summary>
        private string Folder => Path.Combine(_root, "Walls");

        private class Defaults : IFactory<List<TestConfiguration>>
        {
            /// <summary>
            /// Returns a new list on each call; the fixed GUID lets tests tell the default apart
            /// from a copy made under a new GUID.
            /// </summary>
            public List<TestConfiguration> Construct() => new List<TestConfiguration>
            {
                new TestConfiguration { ConfigurationName = "Default Configuration", GUID = "default-guid", Spacing = 600 }
            };
        }

        private class HideAll : IValueProvider<List<DeserializedObjectFromFile<TestConfiguration>>, List<DeserializedObjectFromFile<TestConfiguration>>>
        {
            /// <summary>
            /// Returns an empty list whatever it is given, so the view model sees no usable
            /// configuration even when files exist.
            /// </summary>
            public List<DeserializedObjectFromFile<TestConfiguration>> Provide(List<DeserializedObjectFromFile<TestConfiguration>> items)
                => new List<DeserializedObjectFromFile<TestConfiguration>>();
        }

        private async Task<ConfigurationSelectionViewModel<TestConfiguration>> Load(
            IValueProvider<List<DeserializedObjectFromFile<TestConfiguration>>, List<DeserializedObjectFromFile<TestConfiguration>>> checker = null)
        {
            // Without a checker argument, GenericEmptyConfigsChecker is used; only the hidden-file
            // test passes HideAll.
            var vm = new RepositorySelectionViewModelFactory<TestConfiguration>().ConstructSelectionViewModel(
                WorkMode.SelectAndPersist, null, _root, "Walls", new Defaults(), checker ?? new GenericEmptyConfigsChecker<TestConfiguration>());
            await vm.LoadConfigurations();
            return vm;
        }

        /// <summary>
        /// Names are sorted so the assertion does not depend on the order in which files are read.
        /// </summary>
        private static string[] Names(ConfigurationSelectionViewModel<TestConfiguration> vm)
            => vm.AvailableConfigurations.Select(x => x.Item.ConfigurationName).OrderBy(x => x).ToArray();

        [Fact]
        public async Task AConfigurationIsAddedRenamedAndRemovedThroughTheSelectionViewModel()
        {
            // An empty folder gets the default, written to disk and remembered as current.
            var vm = await Load();
            Assert.Equal(new[] { "Default Configuration" }, Names(vm));
            Assert.True(File.Exists(Path.Combine(Folder, "Default Configuration.xml")));

            // Renamed as the repository manager does it: written under the new name, old file deleted.
            var current = vm.CurrentConfig;
            current.Item.ConfigurationName = "Timber";
            // The new file is written through a separate XmlDirectoryRepository on the same
            // folder, and the old file is then deleted through the entry's FileRep. This leaves
            // one file with the new name and the old GUID.
            new XmlDirectoryRepository<TestConfiguration>(Folder, new XmlFullReaderFactory<TestConfiguration>()).Save("Timber", current.Item);
            current.FileRep.Delete();

            var afterRename = await Load();
            Assert.Equal(new[] { "Timber" }, Names(afterRename));
            // The remembered name is gone, so the current one is found again by its GUID.
            Assert.Equal("default-guid", afterRename.CurrentConfig.Item.GUID);
            // Spacing 600 shows that the renamed file's content was loaded, not a fresh default.
            Assert.Equal(600, afterRename.CurrentConfig.Item.Spacing);

            // Removing the last one brings the default back.
            afterRename.CurrentConfig.FileRep.Delete();
            Assert.Equal(new[] { "Default Configuration" }, Names(await Load()));
        }

        [Fact]
        public async Task ADefaultWhoseNameIsTakenByAHiddenFileGetsANumberAndItsOwnGuid()
        {
            // The first load writes Default Configuration.xml into the empty folder.
            await Load();

            var vm = await Load(new HideAll());

            var added = Assert.Single(vm.AvailableConfigurations);
            // The file from the first load is hidden by HideAll but still holds its name, so the
            // default is saved as "(1)" with a GUID other than default-guid.
            Assert.Equal("Default Configuration (1)", added.Item.ConfigurationName);
            Assert.NotEqual("default-guid", added.Item.GUID);
            Assert.True(File.Exists(Path.Combine(Folder, "Default Configuration.xml")));
            Assert.True(File.Exists(Path.Combine(Folder, "Default Configuration (1).xml")));
        }

        [Fact]
        public void TheCurrentConfigurationIsFoundByNameThenByGuidThenFromTheDefaults()
        {
            var directory = new XmlDirectoryRepository<TestConfiguration>(Folder, new XmlFullReaderFactory<TestConfiguration>());
            var provider = new CurrentRepositoryProvider<TestConfiguration>(directory, new XmlRepositoryFullReaderFactory<CurrentRepository>());

            // With nothing remembered and no defaults given, there is no current configuration.
            Assert.Null(provider.GetCurrentRepository());
            // Given defaults, the current configuration comes from them even though the folder is
            // empty.
            Assert.Equal("default-guid", provider.GetCurrentRepository(new Defaults()).GUID);

            directory.Save("Steel", new TestConfiguration { ConfigurationName = "Steel", GUID = "steel-guid" });
            directory.Save("Timber", new TestConfiguration { ConfigurationName = "Timber", GUID = "timber-guid" });
            // The GUID and the name point at different files; the name wins, so Steel is current.
            provider.Set("timber-guid", "Steel");
            Assert.Equal("steel-guid", provider.GetCurrentRepository().GUID);

            // No file is named Renamed, so the lookup falls back to the GUID and finds Timber.
            provider.Set("timber-guid", "Renamed");
            Assert.Equal("Timber", provider.GetCurrentRepository().ConfigurationName);
            // The reader factory for the remembered choice is required; the constructor rejects
            // null.
            Assert.Throws<ArgumentNullException>(() => new CurrentRepositoryProvider<TestConfiguration>(directory, null));
        }

        [Fact]
        public async Task InOkCancelModeTheChoiceIsRememberedOnlyOnOk()
        {
            var directory = new XmlDirectoryRepository<TestConfiguration>(Folder, new XmlFullReaderFactory<TestConfiguration>());
            directory.Save("Steel", new TestConfiguration { ConfigurationName = "Steel", GUID = "steel-guid" });
            directory.Save("Timber", new TestConfiguration { ConfigurationName = "Timber", GUID = "timber-guid" });
            // A provider on the same folder sets the starting choice and later reads what the view
            // model remembered.
            var current = new CurrentRepositoryProvider<TestConfiguration>(directory, new XmlRepositoryFullReaderFactory<CurrentRepository>());
            current.Set("steel-guid", "Steel");

            var vm = new RepositorySelectionViewModelFactory<TestConfiguration>().ConstructSelectionViewModel(
                WorkMode.SelectOkCancel, null, _root, "Walls", new Defaults(), new GenericEmptyConfigsChecker<TestConfiguration>());
            // Nullable, so a Close that was never raised stays distinguishable from one raised
            // with false.
            bool? closedWith = null;
            vm.Close += result => closedWith = result;
            await vm.LoadConfigurations();
            Assert.Equal("Steel", vm.CurrentConfig.Item.ConfigurationName);

            vm.CurrentConfig = vm.AvailableConfigurations.Single(x => x.Item.ConfigurationName == "Timber");
            // In this mode, changing the selection alone does not write the remembered choice.
            Assert.Equal("Steel", current.GetCurrentRepository().ConfigurationName);

            vm.OkCommand.Execute(null);
            Assert.Equal("Timber", current.GetCurrentRepository().ConfigurationName);
            // Ok writes the choice and raises Close with true.
            Assert.True(closedWith);
        }

        public void Dispose()
        {
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }
    }
}
