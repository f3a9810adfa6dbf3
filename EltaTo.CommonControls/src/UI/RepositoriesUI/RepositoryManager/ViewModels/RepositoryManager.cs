/*
 * Keeps a list of configuration files of type T for a view, tracks which one is current, and
 * carries out save, save-as, rename and delete on them. Init loads entries from the async
 * provider, filters them through the optional checker, creates defaults when nothing is left, and
 * selects a current entry. Assigning CurrentConfig then announces the change and persists the
 * choice through SetCurrentRep. When event saving is on, the commands only publish an "invoked"
 * event, and the edited item comes back through the subscribed save, save-as and rename events. An
 * entry whose GUID equals NonSavableConfigurationGuid is read-only: it can't be saved, renamed or
 * deleted and is never stored as current. Initialize creates the commands and must run before they
 * are bound or used.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.DialogService;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Ac.Mui;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public class RepositoryManager<T> : ViewModelBaseWithUIValidation, IConfigManagerVM<T> where T : IConfiguration
    {
        /// <summary>
        /// Read in Initialize to decide whether to subscribe to the save events, and on each
        /// command run to choose between acting directly and publishing an invoked event; changing
        /// it after Initialize switches the command routing but not the subscriptions.
        /// </summary>
        private bool _useEventForSaving;

        public bool UseEventForSaving
        {
            get => _useEventForSaving;
            set => _useEventForSaving = value;
        }

        /// <summary>
        /// Entries whose GUID matches this value, compared in lower case, are read-only: Save,
        /// Rename and Delete are disabled for them, SetCurrentRep skips them, and Save As replaces
        /// them in the list with a saved copy.
        /// </summary>
        public static string NonSavableConfigurationGuid = "b6eaef1f-c136-442a-b166-4a7e95197f3a";
        public static string DefaultConfigurationName = Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration");

        /// <summary>
        /// Holds the names of every loaded file, including those the checker filtered out, and is
        /// handed to the name dialog so a new name can't reuse them; GetName and delete keep it in
        /// step with additions, renames and removals.
        /// </summary>
        private List<string> _reservedNames;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// When set, it becomes the owner of the name dialog, so the dialog centres over this
        /// window.
        /// </summary>
        public Window ParentWindow { get; set; }

        public IEventAggregator EventAggregator
        {
            get => _eventAggregator;
            set => _eventAggregator = value;
        }


        private readonly string _repositoryPath;

        private readonly IFactory<List<T>> _defaultRepProvider;
        private readonly IDirectoryRepository<T> _currentDirectoryRepository;
        private readonly IFactory<IRepository<T>, string> _fileRepFactory;
        private readonly CurrentRepositoryProvider<T> _currentConfigProvider;
        private readonly IProviderAsync<List<DeserializedObjectFromFile<T>>> _availableConfigsProvider;
        /// <summary>
        /// This can be replaced after construction; Init calls it with the unfiltered list and
        /// falls back to that list when the checker is null or returns null.
        /// </summary>
        private IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _availableConfigsChecker;

        private DeserializedObjectFromFile<T> _currentConfig;

        private ObservableCollection<DeserializedObjectFromFile<T>> _availableConfigurations;

        /// <summary>
        /// This is a plain auto-property with no change notification, so use
        /// SetSaveButtonVisibility to update a bound view.
        /// </summary>
        public Visibility SaveButtonVisibility { get; set; }


        public void SetSaveButtonVisibility(Visibility visibility = Visibility.Visible) 
        {
            SaveButtonVisibility = visibility;
            OnPropertyChanged("SaveButtonVisibility");
        }

        public RelayCommand RepositoryChangedCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand SaveAsCommand { get; set; }
        public RelayCommand RenameCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }


        public IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
            AvailableConfigsChecker
        {
            get => _availableConfigsChecker;
            set => _availableConfigsChecker = value;
        }

        public DeserializedObjectFromFile<T> CurrentConfig
        {
            get => _currentConfig;
            set
            {
                SetProperty(ref _currentConfig, value);
                // A null value is stored but neither published nor persisted, which happens when
                // the list is empty.
                if (_currentConfig != null)
                {
                    // Subscribers get the configuration item itself, not the file wrapper;
                    // SetCurrentRep then writes it back to its file and records it as current.
                    EventAggregator?.GetEvent<RepositoryChangedEvent<T>>()?.Publish(_currentConfig.Item);
                    SetCurrentRep();
                }
            }
        }

        public ObservableCollection<DeserializedObjectFromFile<T>> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        /// <summary>
        /// The constructor only stores dependencies; the commands and event subscriptions come from
        /// Initialize, and the entries are loaded by Init.
        /// </summary>
        public RepositoryManager(string repositoryPath,
            CurrentRepositoryProvider<T> currentConfigProvider,
            IProviderAsync<List<DeserializedObjectFromFile<T>>> availableConfigsProvider,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
                availableConfigsChecker,
            IFactory<List<T>> defaultRepProvider,
            IDirectoryRepository<T> currentDirectoryRepository,
            IFactory<IRepository<T>, string> fileRepFactory,
            IEventAggregator eventAggregator = null,
            bool useEventForSaving = false)
        {
            _eventAggregator = eventAggregator;
            _useEventForSaving = useEventForSaving;
            _repositoryPath = repositoryPath;
            _currentConfigProvider = currentConfigProvider;
            _availableConfigsProvider = availableConfigsProvider;
            _availableConfigsChecker = availableConfigsChecker;
            _defaultRepProvider = defaultRepProvider;
            _currentDirectoryRepository = currentDirectoryRepository;
            _fileRepFactory = fileRepFactory;
        }

        public void Initialize()
        {
            RepositoryChangedCommand = new RelayCommand(ExecuteRepositoryChangedCommand, CanExecuteRepositoryChangedCommand);
            SaveCommand = new RelayCommand(ExecuteSaveCommand, CanExecuteSaveCommand);
            SaveAsCommand = new RelayCommand(ExecuteSaveAsCommand, CanExecuteSaveAsCommand);
            RenameCommand = new RelayCommand(ExecuteRenameCommand, CanExecuteRenameCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            if (_useEventForSaving)
            {
                // These handlers receive the edited item from whoever handles the invoked events
                // that the Execute methods publish.
                _eventAggregator?.GetEvent<RepositorySaveEvent<T>>().Subscribe(SaveItem);
                _eventAggregator?.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAsItem);
                _eventAggregator?.GetEvent<RepositoryRenameEvent<T>>().Subscribe(RenameItem);
            }
            // Any property change, such as a new CurrentConfig, re-evaluates all four commands.
            PropertyChanged += RepositoryManager_PropertyChanged;
        }

        private void RepositoryManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // CanExecute calls this directly and may do so before Initialize has created the
            // commands, so failures are ignored.
            try
            {
                SaveCommand.OnCanExecuteChanged();
                SaveAsCommand.OnCanExecuteChanged();
                RenameCommand.OnCanExecuteChanged();
                DeleteCommand.OnCanExecuteChanged();
            }
            catch
            {
                // ignored
            }
        }

        public async Task Init()
        {
            var availableCfgsNotFilteredOriginal
                = await _availableConfigsProvider.Provide();
            // Reserved names come from the unfiltered list, so filtered-out files still block
            // their names; a null result gives an empty list.
            _reservedNames = availableCfgsNotFilteredOriginal
                ?.Select(x => x.Item.ConfigurationName)
                .ToList() ?? new List<string>();



            // Falls back from the checker's result to the raw list and then to an empty list, so
            // AvailableConfigurations is never null after this point.
            var availableConfigs = _availableConfigsChecker?.Provide(availableCfgsNotFilteredOriginal) ??
                                   availableCfgsNotFilteredOriginal ??
                                   new List<DeserializedObjectFromFile<T>>();

            AvailableConfigurations
                = new ObservableCollection<DeserializedObjectFromFile<T>>(availableConfigs);

            // Passing the unfiltered list lets a generated default avoid the names of files that
            // exist but were filtered out.
            AddDefaultIfEmpty(availableCfgsNotFilteredOriginal);

            // The check runs on the loaded entries, not on defaults just added, and a non-savable
            // entry among them wins over the stored current one. Example: with nothing loaded and
            // a non-savable default added, the else branch finds no GUID match and falls back to
            // FirstOrDefault, which is that default.
            if (availableConfigs.Any(x => x.Item?.GUID.ToLower() == NonSavableConfigurationGuid))
                CurrentConfig =
                    AvailableConfigurations.FirstOrDefault(x => x.Item?.GUID.ToLower() == NonSavableConfigurationGuid);
            else
            {
                // Selection falls back to the first entry when the stored GUID is missing or
                // matches nothing; assigning CurrentConfig then persists the choice through
                // SetCurrentRep.
                var current = _currentConfigProvider.GetCurrentRepository();
                CurrentConfig = AvailableConfigurations.FirstOrDefault(x => x.Item?.GUID == current?.GUID)
                                ?? AvailableConfigurations.FirstOrDefault();
            }
        }

        /// <summary>
        /// Acts only when the list is empty. Defaults are added in order, and a non-savable default
        /// is added without a file and ends the loop, so any defaults after it are skipped. Every
        /// other default is written to disk and wrapped with a file repository.
        /// </summary>
        private void AddDefaultIfEmpty(List<DeserializedObjectFromFile<T>> availableNotFilteredConfigs)
        {
            if (AvailableConfigurations.IsNullOrEmptyIList())
                foreach (var item in _defaultRepProvider.Construct())
                {
                    if (item.GUID?.ToLower() == NonSavableConfigurationGuid)
                    {
                        AvailableConfigurations
                            .Add(new DeserializedObjectFromFile<T>(item, null));
                        return;
                    }

                    var configName = item.ConfigurationName;
                    // This applies only on the Init path. Delete passes null, so defaults
                    // recreated after a delete keep their own name and GUID.
                    if (!availableNotFilteredConfigs.IsNullOrEmptyIList())
                    {
                        // If files named after the default caption already exist, the helper
                        // returns a numbered variant, and the default takes that name and a fresh
                        // GUID. If it returns the caption unchanged, the item keeps its own name
                        // and GUID.
                        configName = StringUtils.GetNameWithNumber(
                            Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"),
                            availableNotFilteredConfigs.Select(x => x.Item.ConfigurationName).ToList());
                        if (configName != Localization.GetString("globalCaptionDefaultConfiguration", "Default Configuration"))
                        {
                            item.ConfigurationName = configName;
                            item.GUID = Guid.NewGuid().ToString();
                        }
                    }

                    // The returned file name is used both for the wrapper and for the file
                    // repository that later saves and deletes this entry.
                    var defaultFileName = _currentDirectoryRepository.Save(item.ConfigurationName, item);
                    var defaultCfg = new DeserializedObjectFromFile<T>(item, defaultFileName);
                    defaultCfg.FileRep = _fileRepFactory.Construct(defaultFileName);
                    AvailableConfigurations.Add(defaultCfg);
                }
        }

        private bool CanExecuteRepositoryChangedCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// This command does nothing; selection changes are handled in the CurrentConfig setter.
        /// </summary>
        private void ExecuteRepositoryChangedCommand(object obj)
        {
        }

        private bool CanExecuteSaveCommand(object obj)
        {
            // Disabled while _uiErrors holds any entry or the current entry is the non-savable
            // one; the GUID is lower-cased so stored upper-case GUIDs still match.
            return !_uiErrors.Any()
                   && _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }


        public void ExecuteSaveCommand(object obj)
        {
            // Without event saving, the item in memory is written to its file. With it, a
            // subscriber is asked to supply the edited item, which RepositorySaveEvent delivers to
            // SaveItem.
            if (!_useEventForSaving)
                _currentConfig.FileRep.Save(_currentConfig.Item);
            else
                _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
        }

        public void SaveItem(T item)
        {
            _currentConfig.Item = item;
            // An entry without a file repository gets the new item, but nothing is written and it
            // is not recorded as current.
            if (_currentConfig.FileRep != null)
            {
                _currentConfig.FileRep.Save(item);
                // SetCurrentRep writes the item again through FileRep and records its GUID and
                // name as current.
                SetCurrentRep();
            }
        }

        private bool CanExecuteSaveAsCommand(object obj)
        {
            // Save As stays enabled for the non-savable entry, because its copy becomes a new,
            // savable file.
            return !_uiErrors.Any();
        }

        public void ExecuteSaveAsCommand(object obj)
        {
            if (!_useEventForSaving)
                SaveAsItem();
            else
                _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish();
        }

        public void SaveAsItem(T item)
        {
            // The edited item only feeds the copy; the source entry keeps its own item, so a
            // cancelled name dialog leaves the source's file as it was.
            var source = _currentConfig;
            var sourceItem = source.Item;
            // A successful SaveAsItem() switches _currentConfig to the new copy, so the restore
            // acts on the old entry and SetCurrentRep persists whichever entry is current
            // afterwards.
            _currentConfig.Item = item;
            SaveAsItem();
            source.Item = sourceItem;
            SetCurrentRep();
        }

        private void SaveAsItem()
        {
            // A non-savable entry proposes a generic new name instead of its own.
            var currentConfigurationName = _currentConfig.Item.ConfigurationName;
            if (_currentConfig.Item.GUID?.ToLower() == NonSavableConfigurationGuid)
                currentConfigurationName = Localization.GetString("globalCaptionNewName", "New Name");

            var name = GetName(Localization.GetString("buttonSaveAs", "Save As"), currentConfigurationName, false);
            if (!string.IsNullOrWhiteSpace(name))
            {
                try
                {
                    // Side data lives in a directory named after the configuration with spaces
                    // removed, e.g. "My Setup" maps to <repositoryPath>/MySetup. It is copied only
                    // if it exists, and any failure is ignored so the file is still saved.
                    var currentPath = Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", ""));
                    if (InputOutputUtilities.DirectoryExists(currentPath))
                    {
                        var newPath = Path.Combine(_repositoryPath, name.Replace(" ", ""));
                        InputOutputUtilities.CreateDirectory(newPath);
                        InputOutputUtilities.CopyDirectoryAndSubDirectories(currentPath, newPath, true);
                    }
                }
                catch
                {
                }

                // The copy is a deep clone via XML with a new name and GUID, so it is a
                // configuration separate from the source.
                var copyConfiguration = _currentConfig.Item.CloneObjectByXml();
                copyConfiguration.ConfigurationName = name;
                copyConfiguration.GUID = Guid.NewGuid().ToString();
                var newFileName = _currentDirectoryRepository.Save(name, copyConfiguration);
                var newDeserialized = new DeserializedObjectFromFile<T>(copyConfiguration, newFileName);
                newDeserialized.FileRep = _fileRepFactory.Construct(newFileName);
                // The non-savable source is replaced by its saved copy rather than kept next to
                // it.
                if (_currentConfig.Item.GUID?.ToLower() == NonSavableConfigurationGuid)
                    AvailableConfigurations.Remove(_currentConfig);
                AvailableConfigurations.Add(newDeserialized);
                CurrentConfig = newDeserialized;
            }
        }

        private bool CanExecuteRenameCommand(object obj)
        {
            return !_uiErrors.Any()
                   && _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }

        public void ExecuteRenameCommand(object obj)
        {
            if (!_useEventForSaving)
                RenameItem();
            else
                _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish();
        }

        /// <summary>
        /// The current item is replaced with the edited one before renaming, so the edits are saved
        /// under the new name.
        /// </summary>
        public void RenameItem(T item)
        {
            _currentConfig.Item = item;
            RenameItem();
        }

        private void RenameItem()
        {
            // Passing true makes GetName drop the old name from the reserved list once a new name
            // is accepted.
            var name = GetName(Localization.GetString("buttonRename", "Rename"), _currentConfig.Item.ConfigurationName, true);
            if (!string.IsNullOrWhiteSpace(name))
            {
                try
                {
                    var currentPath = Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", ""));
                    var toPath = Path.Combine(_repositoryPath, name.Replace(" ", ""));
                    // The side-data directory moves to the new space-stripped name, and any
                    // failure is ignored.
                    InputOutputUtilities.RenameDirectory(currentPath, toPath);
                }
                catch
                {
                }

                // The item keeps its GUID, so the stored current selection still identifies it
                // after the rename.
                _currentConfig.Item.ConfigurationName = name;

                // The new file is written before the old one is deleted, so an exception from the
                // save leaves the old file in place.
                var newFileName = _currentDirectoryRepository.Save(name, _currentConfig.Item);
                var newDeserialized = new DeserializedObjectFromFile<T>(_currentConfig.Item, newFileName);
                newDeserialized.FileRep = _fileRepFactory.Construct(newFileName);
                _currentConfig.FileRep.Delete();
                AvailableConfigurations.Remove(_currentConfig);
                AvailableConfigurations.Add(newDeserialized);
                CurrentConfig = newDeserialized;
            }
        }

        /// <summary>
        /// Shows the modal name dialog prefilled with currentValue and returns the accepted text,
        /// or null when the dialog is cancelled or anything throws. On acceptance the reserved list
        /// is updated: for a rename the old name is removed first, then the new name is added.
        /// </summary>
        private string GetName(string caption, string currentValue, bool rename)
        {
            try
            {
                var getValue = new GetValue(true);
                getValue.CheckIsValidFileName = true;
                getValue.Title = caption;
                getValue.labelValue.Content = Localization.GetString(("messageEnterConfigurationName"));
                getValue.tbValue.Text = currentValue;
                // The dialog gets its own copy of the list, so it can't change _reservedNames.
                getValue.ReservedNames = _reservedNames?.Select(x => x).ToList() ?? new List<string>();
                if (ParentWindow != null)
                    getValue.Owner = ParentWindow;
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                var dialogResult = getValue.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // acceptance.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    if (_reservedNames == null)
                        _reservedNames = new List<string>();
                    if (rename && !string.IsNullOrWhiteSpace(currentValue))
                        _reservedNames.RemoveAll(x => x == currentValue);

                    _reservedNames.Add(getValue.tbValue.Text);

                    return getValue.tbValue.Text;
                }
            }
            catch
            {
            }

            return null;
        }

        private bool CanExecuteDeleteCommand(object obj)
        {
            // Unlike Save and Rename, deletion ignores UI errors and is blocked only for the
            // non-savable entry.
            return _currentConfig?.Item?.GUID?.ToLower() != NonSavableConfigurationGuid;
        }

        public void ExecuteDeleteCommand(object obj)
        {
            var text = string.Format(Localization.GetString("messageAreYouSureYouWantToDeleteFile"), _currentConfig.Item.ConfigurationName);
            // The command parameter, if any, becomes the dialog title, and No is the preselected
            // answer.
            var title = obj?.ToString() ?? "";
            var result = MessageBoxService.ShowYesNo(
                text,
                title,
                MessageDialogResult.No,
                MessageDialogIcon.Question);
            if (result == MessageDialogResult.Yes)
            {
                try
                {
                    // Removing the side-data directory is best effort; the file and the list entry
                    // are removed regardless.
                    InputOutputUtilities.DeleteDirectory(Path.Combine(_repositoryPath, _currentConfig.Item.ConfigurationName.Replace(" ", "")));
                }
                catch
                {
                }

                // Freeing the name lets Save As and Rename use it again.
                _reservedNames?.RemoveAll(x => _currentConfig.Item.ConfigurationName == x);
                _currentConfig.FileRep.Delete();
                AvailableConfigurations.Remove(_currentConfig);
                // Passing null skips the renaming branch, so a recreated default keeps its own
                // name and GUID; if entries remain, nothing is added.
                AddDefaultIfEmpty(null);
                AvailableConfigurations = _availableConfigurations;
                // Selects the first remaining entry, or null when none is left, in which case the
                // setter does nothing more.
                CurrentConfig = AvailableConfigurations.FirstOrDefault();
            }
        }


        /// <summary>
        /// Writes the current entry to its file and stores its GUID and name through the provider,
        /// so the next Init selects it again; the non-savable entry is skipped entirely.
        /// </summary>
        public void SetCurrentRep()
        {
            if (_currentConfig.Item.GUID.ToLower() != NonSavableConfigurationGuid)
            {
                _currentConfig.FileRep?.Save(_currentConfig.Item);
                _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
            }
        }

        public T GetCurentConfigVM()
        {
            return CurrentConfig.Item;
        }

        /// <summary>
        /// Failures in SetCurrentRep are ignored, and the result is always true.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                SetCurrentRep();
            }
            catch
            {
                // ignored
            }
            return true;
        }

        public void SaveAndSetCurrentRepWithEvent()
        {
            // Asks the event subscriber to save, then records the current entry's GUID and name
            // without writing its file here.
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
            _currentConfigProvider.Set(_currentConfig.Item.GUID, _currentConfig.Item.ConfigurationName);
        }

        /// <summary>
        /// Lets callers re-evaluate the commands' CanExecute state on demand.
        /// </summary>
        public void CanExecute()
        {
            RepositoryManager_PropertyChanged(null, null);
        }
    }
}
