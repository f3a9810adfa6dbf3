/*
 * Checks how the dimensioning windows pick a configuration. The plain list picks the last used
 * name if it still exists, else the first name, else it offers a default name. The tree window
 * finds the last used configuration by id or by name and follows a change of provider or
 * repository. Items is a repository whose Get calls the given function each time, so each test
 * controls exactly what the list holds.
 */
using System;
using System.Collections.Generic;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class SmartDimensionsSelectionTests
    {
        /// <summary>
        /// A repository over a function; Get returns whatever the function yields at the moment it
        /// is called.
        /// </summary>
        private class Items<T> : IGetRepositoryWithMaybe<T>
        {
            private readonly Func<List<T>> _items;

            public Items(Func<List<T>> items) => _items = items;

            public List<T> Get() => _items();

            /// <summary>
            /// Lookup by id throws, so the calls under test here pass only if they never look up by
            /// id.
            /// </summary>
            public Maybe<T> Get(string id) => throw new NotSupportedException();
        }

        /// <summary>
        /// The second constructor argument is passed as null; the provider returns lastUsed as the
        /// remembered name.
        /// </summary>
        private static ConfigurationSelectionMainViewModel Selection(Func<List<string>> names, string lastUsed) =>
            new ConfigurationSelectionMainViewModel(new Items<string>(names), null, new QuickProvider<string>(lastUsed));

        [Fact]
        public void LastUsedConfigurationIsSelectedWhileItExistsElseTheFirst()
        {
            // B is in the list, so it is selected over the first entry.
            Assert.Equal("B", Selection(() => new List<string> { "A", "B" }, "B").SelectedConfiguration);

            var selection = Selection(() => new List<string> { "A", "C" }, "B");
            // B is gone, so the first entry, A, is selected and OK stays enabled.
            Assert.Equal("A", selection.SelectedConfiguration);
            Assert.True(selection.OkCommand.CanExecute(null));
        }

        [Fact]
        public void WithoutConfigurationsTheDefaultNameIsOfferedSoOkCanBeChosen()
        {
            var selection = Selection(() => new List<string>(), "B");

            // An empty repository still offers one entry, Default Configuration, and selects it.
            Assert.Equal("Default Configuration", Assert.Single(selection.Configurations));
            Assert.Equal("Default Configuration", selection.SelectedConfiguration);
            Assert.True(selection.OkCommand.CanExecute(null));
        }

        /// <summary>
        /// Each configuration gets a fresh Guid, so an id and a name cannot be mistaken for each
        /// other.
        /// </summary>
        private static MeasureConfiguration Configuration(string name) =>
            new MeasureConfiguration { ID = Guid.NewGuid(), Name = name };

        [Fact]
        public void TreeWindowOpensOnTheLastUsedConfigurationByIdOrNameAndMovesToAnother()
        {
            var first = Configuration("First");
            var second = Configuration("Second");
            var repository = new Items<MeasureConfiguration>(() => new List<MeasureConfiguration> { first, second });

            // The id provider, given second's id as text, opens on second.
            var byId = new TreeConfigurationSelectionViewModel(repository,
                new MeasureConfigCollectionProviderById(new QuickProvider<string>(second.ID.ToString())));
            Assert.Same(second, byId.SelectedMeasureConfiguration.Model);

            // The same provider type, given the name Second instead of an id, still finds the
            // configuration by its name.
            var byName = new TreeConfigurationSelectionViewModel(repository,
                new MeasureConfigCollectionProviderById(new QuickProvider<string>("Second")));
            Assert.Equal("Second", byName.SelectedMeasureConfiguration.Name);

            // An unknown last used configuration opens on the first one.
            byName.ChangeInitialConfigProvider(new MeasureConfigCollectionProviderByName("Gone"));
            Assert.Same(first, byName.SelectedMeasureConfiguration.Model);

            // Switching back to a known name selects that configuration again.
            byName.ChangeInitialConfigProvider(new MeasureConfigCollectionProviderByName("Second"));
            Assert.Same(second, byName.SelectedMeasureConfiguration.Model);
        }

        [Fact]
        public void ModifyingDimensionsOffersOnlyTheConfigurationTheyWereMadeWith()
        {
            var first = Configuration("First");
            var second = Configuration("Second");
            var selection = new TreeConfigurationSelectionViewModel(
                new Items<MeasureConfiguration>(() => new List<MeasureConfiguration> { first, second }),
                new MeasureConfigCollectionProviderByName("First"));

            // Replacing the repository with one that holds only second narrows the list and moves
            // the selection to second, although the initial provider asked for First.
            selection.ChangeRepository(new Items<MeasureConfiguration>(() => new List<MeasureConfiguration> { second }));

            Assert.Same(second, Assert.Single(selection.MeasureConfigurations).Model);
            Assert.Same(second, selection.SelectedMeasureConfiguration.Model);
        }
    }
}
