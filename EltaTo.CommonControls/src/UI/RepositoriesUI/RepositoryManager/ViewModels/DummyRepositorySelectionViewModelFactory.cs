/*
 * Builds a ConfigurationSelectionViewModel with the same wiring as
 * RepositorySelectionViewModelFactory, but with DummyDirectoryRepository and
 * DummyRepositoryFactory instances in place of the XML ones, and with no folder path. The caller
 * supplies the mode, event aggregator, default-repository factory and availability checker; the
 * method creates everything else. One directory repository instance and one repository factory
 * instance are shared by the helper providers and the view model.
 */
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
public class DummyRepositorySelectionViewModelFactory<T> where T : class, IXmlConfiguration
{
   /// <summary>
   /// Constructs the configuration selection view model.
   /// </summary>
   /// <param name="mode"> The mode.</param>
   /// <param name="eventAggregator"> The event aggregator.</param>
   /// <param name="defaultRepProvider"> The default rep provider.</param>
   /// <param name="availableConfigsChecker"> The available configs checker.</param>
   /// <returns></returns>
   public ConfigurationSelectionViewModel<T> ConstructSelectionViewModel(WorkMode mode, IEventAggregator eventAggregator, 
                                                                         IFactory<List<T>> defaultRepProvider, IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> availableConfigsChecker)
   {
      // No folder parameter exists here, so this same value goes to both the configs provider and
      // the view model.
      string folder = string.Empty;
      IDirectoryRepository<T> xmlRep = new DummyDirectoryRepository<T>();
      IFactory<IRepository<T>, string> xmlRepFactory = new DummyRepositoryFactory<T>();
      // The provider receives the same factory instance that is later handed to the view model.
      IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider = new AvailableConfigsProvider<T>(folder, xmlRepFactory, true);
      // Reuses xmlRep, but gets its own factory typed for CurrentRepository rather than for T.
      CurrentRepositoryProvider<T> currentRepositoryNameProvider = new(xmlRep, new DummyRepositoryFactory<CurrentRepository>());
      // Arguments are positional and must keep the constructor's order.
      return new ConfigurationSelectionViewModel<T>(mode, eventAggregator, folder, currentRepositoryNameProvider, availableConfigsProvider,   availableConfigsChecker, defaultRepProvider, xmlRep, xmlRepFactory);
   }
}
