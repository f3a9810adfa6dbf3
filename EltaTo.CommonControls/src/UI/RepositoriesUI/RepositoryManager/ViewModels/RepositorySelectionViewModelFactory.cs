using System.IO;
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Data.Factory.Implemantations;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using Prism.Events;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;

/// <summary>
/// AvailableConfigurationViewModels selection view model factory.
/// </summary>
/// <typeparam name="T"></typeparam>
public class RepositorySelectionViewModelFactory<T> where T : class, IXmlConfiguration
{
   /// <summary>
   /// Constructs the configuration selection view model.
   /// </summary>
   /// <param name="mode"> The mode.</param>
   /// <param name="eventAggregator"> The event aggregator.</param>
   /// <param name="configurationFolderPath"> The configuration folder path.</param>
   /// <param name="folderName"> The folder to use.</param>
   /// <param name="defaultRepProvider"> The default rep provider.</param>
   /// <param name="availableConfigsChecker"> The available configs checker.</param>
   /// <returns></returns>
   public ConfigurationSelectionViewModel<T> ConstructSelectionViewModel(WorkMode mode, IEventAggregator eventAggregator, string configurationFolderPath, string folderName, 
                                                                      IFactory<List<T>> defaultRepProvider, IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> availableConfigsChecker)
   {
      // With no folder name, the configuration folder is used as it is.
      string folder = configurationFolderPath;
      if (!string.IsNullOrWhiteSpace(folderName))
      {
         folder = Path.Combine(folder, folderName);
      }

      // The directory repository, the available-configs provider and the current-name provider all
      // work on the same folder.
      IDirectoryRepository<T> xmlRep = new XmlDirectoryRepository<T>(folder, new XmlFullReaderFactory<T>());
      IFactory<IRepository<T>, string> xmlRepFactory = new XmlRepositoryFullReaderFactory<T>();
      // The same repository factory serves the provider and the view model, so both read files the
      // same way.
      IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider = new AvailableConfigsProvider<T>(folder, xmlRepFactory, true);
      CurrentRepositoryProvider<T> currentRepositoryNameProvider = new(xmlRep, new XmlRepositoryFullReaderFactory<CurrentRepository>());
      return new ConfigurationSelectionViewModel<T>(mode, eventAggregator, folder, currentRepositoryNameProvider, availableConfigsProvider,   availableConfigsChecker, defaultRepProvider, xmlRep, xmlRepFactory);
   }
}
