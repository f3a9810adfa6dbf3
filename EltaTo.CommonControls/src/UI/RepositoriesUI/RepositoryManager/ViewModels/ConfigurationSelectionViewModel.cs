/*
 * Lets a user pick one configuration of type T from the ones stored as files, and optionally
 * persist that choice as the current repository. When the view loads, LoadConfigurations fetches
 * the candidates asynchronously and filters them through the checker. If none pass, it saves a
 * default configuration and adds it. It then selects the remembered configuration, or else the
 * first one. Assigning CurrentConfig publishes RepositoryChangedEvent. In SelectAndPersist mode
 * the item is saved first, and a failed save suppresses the event. In SelectOkCancel mode saving
 * waits for OkCommand, which closes the view only after the save succeeds.
 */
using EltaTo.Wpf.Extensions.Base;
using Prism.Services.Dialogs;
using Prism.Events;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;
using EltaTo.Repository.Common;
using EltaTo.Utilities;
using Ac.Mui;
using System.Linq;
using System;
using System.Threading.Tasks;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public class ConfigurationSelectionViewModel<T> : ViewModelBaseWithUIValidation, IConfigurationSelectionViewModel<DeserializedObjectFromFile<T>> where T : IConfiguration
    {
        private IEventAggregator _eventAggregator;
        private string _repositoryPath;

        private IFactory<List<T>> _defaultRepProvider;
        private IDirectoryRepository<T> _currentDirectoryRepository;
        private IFactory<IRepository<T>, string> _fileRepFactory;
        private CurrentRepositoryProvider<T> _currentConfigProvider;
        private IProviderAsync<List<DeserializedObjectFromFile<T>>> _availableConfigsProvider;
        private IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _availableConfigsChecker;

        private DeserializedObjectFromFile<T> _currentConfig;
        public DeserializedObjectFromFile<T> CurrentConfig
        {
            get => _currentConfig;
            set
            {
                // SetProperty runs before any save, so if SetCurrentRep throws, the property keeps
                // the new value even though it was neither persisted nor published.
                SetProperty(ref _currentConfig, value);

                if (_currentConfig != null)
                {
                    if (Mode == WorkMode.SelectAndPersist)
                    {
                        try
                        {
                            SetCurrentRep();
                        }
                        catch (Exception)
                        { return; }
                    }
                    // Publishes on every non-null assignment whose save, if any, succeeded,
                    // including the initial selection made by LoadConfigurations.
                    _eventAggregator?.GetEvent<RepositoryChangedEvent<T>>()?.Publish(_currentConfig.Item);
                }



            }
        }

        private List<DeserializedObjectFromFile<T>> _availableConfigurations;
        public List<DeserializedObjectFromFile<T>> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        /// <summary>
        /// Initialize reads Mode only once, from the constructor, so changing Mode afterwards does
        /// not create or remove commands.
        /// </summary>
        public WorkMode Mode { get; set; } = WorkMode.SelectOkCancel;


        public ConfigurationSelectionViewModel(WorkMode mode, IEventAggregator eventAggregator, string repositoryPath, CurrentRepositoryProvider<T> currentConfigProvider, IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider, IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> availableConfigsChecker, IFactory<List<T>> defaultRepProvider, IDirectoryRepository<T> currentDirectoryRepository, IFactory<IRepository<T>, string> fileRepFactory)
        {
            Mode = mode;
            _eventAggregator = eventAggregator;

            _repositoryPath = repositoryPath;

            _currentConfigProvider = currentConfigProvider;
            _availableConfigsProvider = availableConfigsProvider;
            _availableConfigsChecker = availableConfigsChecker;

            _defaultRepProvider = defaultRepProvider;
            _currentDirectoryRepository = currentDirectoryRepository;
            _fileRepFactory = fileRepFactory;
            // Must follow the Mode assignment, because Initialize decides from Mode whether the
            // commands exist.
            Initialize();
        }
        #region Handle Current Repository
        /// <summary>
        /// Saves the current configuration and sets it as the current repository.
        /// </summary>
        public void SetCurrentRep()
        {
            try
            {
                // The file is saved before the provider records the GUID and name, so a failing
                // save leaves the current repository unchanged. The exception is rethrown, and
                // both callers swallow it.
                _currentConfig.FileRep.Save(_currentConfig.Item);
                _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
            }
            catch (Exception ex)
            { throw; }
        }

        #endregion

        #region Initialize
        private void Initialize()
        {

            // In any other mode OkCommand and CloseCommand stay null.
            if (Mode == WorkMode.SelectOkCancel)
            {
                OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
                CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
            }
        }
        #endregion

        #region View Loaded
        public override async void ViewLoaded()
        {
            // The task is started but not awaited, so ViewLoaded returns before
            // AvailableConfigurations and CurrentConfig are filled.
            LoadConfigurations();

        }
        public async Task LoadConfigurations()
        {
            var availableNotFilteredConfigs = await _availableConfigsProvider.Provide();
            var availableFilteredConfigs = _availableConfigsChecker.Provide(availableNotFilteredConfigs);
            AvailableConfigurations = availableFilteredConfigs;


            // Receives the unfiltered list so the default's name is checked against configurations
            // the checker rejected too.
            AddDefaultIfEmpty(availableNotFilteredConfigs); 
            var current = _currentConfigProvider.GetCurrentRepository();
            // Example: if the stored current GUID matches an entry, that entry is chosen. With no
            // current repository or no match, the first entry is chosen. With an empty list the
            // result is null, and the setter then neither saves nor publishes.
            CurrentConfig = AvailableConfigurations.FirstOrDefault(x => x.Item.GUID == current?.GUID) ?? AvailableConfigurations.FirstOrDefault();
        }

        private void AddDefaultIfEmpty(List<DeserializedObjectFromFile<T>> availableNotFilteredConfigs)
        {

            if (AvailableConfigurations.IsNullOrEmptyIList())
            {
                // Only the first configuration the default factory constructs is used.
                var defRep = _defaultRepProvider.Construct().FirstOrDefault();

                if (!availableNotFilteredConfigs.IsNullOrEmptyIList())
                {
                    var defaultName = StringUtils.GetNameWithNumber(Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"), availableNotFilteredConfigs.Select(x => x.Item.ConfigurationName).ToList());
                    // When the helper returns a name other than the plain localized caption, the
                    // default gets that name and a fresh GUID. Otherwise it keeps the name and
                    // GUID from the factory.
                    if (defaultName != Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"))
                    {
                        defRep.ConfigurationName = defaultName;
                        defRep.GUID = Guid.NewGuid().ToString();
                    }
                }


                // The path returned by Save builds both the wrapper and its file repository, which
                // SetCurrentRep later saves through.
                string savedPath = _currentDirectoryRepository.Save(defRep.ConfigurationName, defRep);
                var desObjToFile = new DeserializedObjectFromFile<T>(defRep, savedPath);
                desObjToFile.FileRep = _fileRepFactory.Construct(savedPath);
                AvailableConfigurations.Add(desObjToFile);


            }




        }

        #endregion

        #region Commands
        #region OkCommand
        private bool CanExecuteOkCommand(object obj)
        {
            // Ok is enabled only while the UI validation has recorded no errors.
            return !_uiErrors.Any();
        }
        private void ExecuteOkCommand(object obj)
        {
            // The result is set to Ok only after saving succeeds; on failure the view stays open.
            try
            {
                SetCurrentRep();
                // VmResult becomes Ok only if SetCurrentRep did not throw. On failure the method
                // returns before CloseView, leaving the view open with its previous result.
                VmResult = ViewModelResult.Ok;
            }
            catch (Exception ex)
            { return; }
            CloseView(true);

        }
        #endregion

        #region CloseCommand
        private void ExecuteCloseCommand(object obj)
        {
            // Closes with false and leaves VmResult untouched.
            CloseView(false);
        }
        #endregion
        #endregion
        /// <summary>
        /// Explicit interface event that forwards handlers to the base Close event, so code holding
        /// only the interface receives the bool passed to CloseView.
        /// </summary>
        event Action<bool> IConfigurationSelectionViewModel<DeserializedObjectFromFile<T>>.Close
        {
            add => base.Close += value;
            remove => base.Close -= value;
        }

    }
}
