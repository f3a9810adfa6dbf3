/*
 * Builds a RepositoryManager wired to XML-backed repositories in one folder, or reads the current
 * configuration from that folder without creating a view model. Both methods resolve the folder
 * the same way: they take the active location from ConfigurePathsController for the given personal
 * path and append folderName when it is not blank. ConstructRepositoryManager calls Initialize
 * before returning, but the caller still has to await Init to load the entries.
 */
using System.Collections.Generic;
using EltaTo.CommonControls.Services;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Data.Factory.Implemantations;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using Prism.Events;
using System.IO;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public class RepositoryManagerFactory<T> where T : class, IXmlConfiguration
    {
        public RepositoryManager<T> ConstructRepositoryManager(
            IEventAggregator eventAggregator,
            string initialPersonalPath,
            string folderName,
            IFactory<List<T>> defaultRepProvider,
            bool useEventForSaving)
        {
            // Example: folderName "Profiles" gives <active location>/Profiles, while a blank
            // folderName uses the active location itself.
            var path = ConfigurePathsController
                .Create()
                .SetInitialPersonalPath(initialPersonalPath)
                .GetActiveLocation();

            var repposityPath = path;

            if (!string.IsNullOrWhiteSpace(folderName))
            {
                repposityPath = Path.Combine(repposityPath, folderName);
            }

            // The same directory repository is passed to the view model, which writes new files
            // through it, and to the current-repository provider.
            var currentDirectoryRep = new XmlDirectoryRepository<T>(repposityPath,
                new XmlFullReaderFactory<T>());

            var fileRepFactory = new XmlRepositoryFullReaderFactory<T>();
            var availableConfigsProvider = new AvailableConfigsProvider<T>(repposityPath, fileRepFactory, true);
            // The current selection is read and written as a CurrentRepository through its own XML
            // reader factory.
            var currentConfigProvider =
                new CurrentRepositoryProvider<T>(currentDirectoryRep,
                    new XmlRepositoryFullReaderFactory<CurrentRepository>());

            // GenericEmptyConfigsChecker is the filter that Init applies to the loaded list.
            var vm = new RepositoryManager<T>(
                repposityPath,
                currentConfigProvider,
                availableConfigsProvider,
                new GenericEmptyConfigsChecker<T>(),
                defaultRepProvider,
                currentDirectoryRep,
                fileRepFactory,
                eventAggregator,
                useEventForSaving);
            vm.Initialize();
            return vm;
        }

        /// <summary>
        /// return current repository, default or last used
        /// </summary>
        public T GetCurrentConfig(
            string initialPersonalPath,
            string folderName,
            IFactory<List<T>> defaultRepProvider)
        {
            var path = ConfigurePathsController.Create().SetInitialPersonalPath(initialPersonalPath)
                .GetActiveLocation();

            var repposityPath = path;
            if (!string.IsNullOrWhiteSpace(folderName))
                repposityPath = Path.Combine(repposityPath, folderName);

            var currentDirectoryRep = new XmlDirectoryRepository<T>(repposityPath,
                new XmlFullReaderFactory<T>());

            var currentConfigProvider =
                new CurrentRepositoryProvider<T>(currentDirectoryRep,
                    new XmlRepositoryFullReaderFactory<CurrentRepository>());

            // Uses the same path rules as ConstructRepositoryManager and hands defaultRepProvider
            // to the provider.
            return currentConfigProvider.GetCurrentRepository(defaultRepProvider);
        }
    }

}
