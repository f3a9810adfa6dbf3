/*
 * Backs a configuration-picker window for tagging configurations kept in a file repository. It
 * holds the list and the selected entry, and runs save, save-as, rename, delete, create, OK, apply
 * and cancel commands against the repository. The list is loaded on first read of
 * TaggingConfigurations, which also picks the starting selection from
 * SmartTagsCreator.LastSelectedTaggingConfigGuid. Before a selection change or a save, the tree's
 * current tab order is written into the selected configuration's rules. Each non-null selection is
 * published through the event aggregator, and view bindings and command wiring wait for the view's
 * first Loaded event.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Ac.Mui;

namespace EltaTo.Revit.SmartTags.TreeView
{
    public class TaggingTreeConfigurationSelectionViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {
        private ConfigurationFileRepository<TaggingConfiguration> _taggingConfigRepository;
        private ObservableCollection<TaggingConfigurationWrapper> _taggingConfigurations;
        private TaggingConfigurationWrapper _selectedTaggingConfiguration;
        private TaggingTreeViewModel _treeViewModel;
        private readonly IEventAggregator _eventAggregator;
        private ActionExecutor _actionExecutor;
        /// <summary>
        /// Set only through SetupApplyAction, which ignores null, so a null never replaces an
        /// action already set.
        /// </summary>
        private Action _applyAction;

        public TaggingTreeConfigurationSelectionViewModel(TreeConfigMainWindow view, TaggingTreeViewModel treeViewModel, ConfigurationFileRepository<TaggingConfiguration> taggingConfigRepository,
            IEventAggregator eventAggregator)
            : base(view)
        {
            _taggingConfigRepository = taggingConfigRepository;
            _treeViewModel = treeViewModel;
            _eventAggregator = eventAggregator;
            Initialize();
        }

        /// <summary>
        /// Must be called before the view loads for the Apply button to appear, because SetCommands
        /// checks the executor only once, on the first Loaded event.
        /// </summary>
        public void SetActionExecutor(ActionExecutor actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }

        public TaggingConfigurationWrapper SelectedTaggingConfiguration
        {
            get { return _selectedTaggingConfiguration; }
            set
            {
                // The tree's tab order is stored into the outgoing configuration before the field
                // changes, so reordering done under it is kept. PropertyChanged is raised even
                // when the same value is set again.
                SaveSelecteConfigTaggingRuleOrder();
                _selectedTaggingConfiguration = value;
                OnPropertyChanged(nameof(SelectedTaggingConfiguration));
            }
        }

        public ObservableCollection<TaggingConfigurationWrapper> TaggingConfigurations
        {
            // Reading this property loads the list on first access; see GetConfigurations.
            get { return GetConfigurations(); }
        }

        public RelayCommand SaveConfigCommand { get; private set; }
        public RelayCommand SaveAsConfigCommand { get; private set; }
        public RelayCommand DeleteConfigCommand { get; private set; }
        public RelayCommand RenameConfigCommand { get; private set; }
        public RelayCommand CreateNewConfigCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void ExecuteSaveConfigCommand(object obj)
        {
            SaveSelecteConfigTaggingRuleOrder();
            _taggingConfigRepository.Save(SelectedTaggingConfiguration.Model);
        }

        private void ExecuteRenameConfigCommand(object obj)
        {
            // Other configuration names are passed as reserved values. The repository entry is
            // deleted under the old name and saved again under the new one, because Delete goes by
            // name. The remembered Guid is then updated so this configuration is selected next
            // time.
            var valueViewModel = new GetValueViewModel(_selectedTaggingConfiguration.Name);
            valueViewModel.SetReservedValues(TaggingConfigurations.Select(x => x.Name).ToArray());
            GetValueView renameView = new GetValueView(valueViewModel, new ViewPositionInitializer());
            if (renameView.ShowDialog().Value)
            {
                _taggingConfigRepository.Delete(SelectedTaggingConfiguration.Model.Name);
                SelectedTaggingConfiguration.Name = valueViewModel.Value;
                _taggingConfigRepository.Save(SelectedTaggingConfiguration.Model);
                SmartTagsCreator.LastSelectedTaggingConfigGuid = SelectedTaggingConfiguration.ID;
            }
        }

        private void ExecuteDeleteConfigCommand(object obj)
        {
            // Delete is enabled only while more than one configuration is listed, so
            // FirstOrDefault still finds one after the removal.
            _taggingConfigRepository.Delete(SelectedTaggingConfiguration.Model.Name);
            TaggingConfigurations.Remove(SelectedTaggingConfiguration);
            SelectedTaggingConfiguration = TaggingConfigurations.FirstOrDefault();
        }

        private void ExecuteSaveAsConfigCommand(object obj)
        {
            GetValueViewModel valueViewModel = new GetValueViewModel(_selectedTaggingConfiguration.Name);
            if (!new GetValueView(valueViewModel, new ViewPositionInitializer()).ShowDialog().Value)
            {
                return;
            }
            // If a stored configuration already has the chosen name, the user must allow the
            // overwrite, or save-as stops here.
            Maybe<TaggingConfiguration> maybeConfig = _taggingConfigRepository.Get(valueViewModel.Value);
            if (maybeConfig != null && maybeConfig.HasValue && !EltaTo.CommonControls.UI.MessageBoxEx.MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(valueViewModel.Value))
            {
                return;
            }
            // The copy is given the selected configuration's rules under the new name and is saved
            // through SaveConfigAsNew.
            TaggingConfiguration taggingConfig = Duplicate(SelectedTaggingConfiguration.Model, valueViewModel.Value);
            SaveConfigAsNew(taggingConfig, valueViewModel.Value);
            // Any listed wrapper with the same name, compared without case, is removed so that the
            // reloaded entry replaces it instead of being listed twice. If the name matches the
            // selected configuration, that selected wrapper is the one removed.
            TaggingConfigurationWrapper replacedConfig = TaggingConfigurations.FirstOrDefault(x => string.Equals(x.Name, valueViewModel.Value, StringComparison.OrdinalIgnoreCase));
            if (replacedConfig != null)
            {
                TaggingConfigurations.Remove(replacedConfig);
            }
            LoadNewTaggingConfiguration(valueViewModel.Value);
        }

        private void ExecuteCreateNewConfigCommand(object obj)
        {
            // GetNonExestingName builds the new name from "New Config" so it does not clash with
            // any listed name.
            TaggingConfiguration taggingConfig = TaggingConfiguration.CreateDefault(TreeConfigurationSelectionViewModel.GetNonExestingName(
             "New Config", TaggingConfigurations.Select(c => c.Name)));
            SaveConfigAsNew(taggingConfig, taggingConfig.Name);
            AddNewConfig(taggingConfig);
        }

        private void ExecutOkCommand(object obj)
        {
            // OK saves the selected configuration, including its current tab order, then closes
            // the view with true.
            ExecuteSaveConfigCommand(obj);
            CloseView(true);
        }

        public void SetupApplyAction(Action action)
        {
            if (action == null)
            {
                return;
            }
            _applyAction = action;
        }

        private void ExecuteApplyCommand(object obj)
        {
            // Apply runs only when both an executor and an action have been supplied.
            if(_applyAction != null && _actionExecutor != null)
            {
                _actionExecutor.Execute(_applyAction);
            }
        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        private bool CanExecuteDeleteConfigCommand(object obj)
        {
            // The CollectionChanged handler added in GetConfigurations asks for this again each
            // time the list changes.
            return TaggingConfigurations.Count > 1;
        }

        private void LoadNewTaggingConfiguration(string configurationName)
        {
            // The configuration read back from the repository goes to AddNewConfig, which appends
            // and selects it.
            _taggingConfigRepository.Get(configurationName)
                .Do(config =>
                {
                    AddNewConfig(config);
                });
        }

        /// <summary>
        /// During the Save call, the selected model carries newName and a fresh Guid; its own name
        /// and ID are put back afterwards. Example: selected "A" with ID X shows newName and a new
        /// Guid while taggingConfig is saved, then returns to "A" and X.
        /// </summary>
        private void SaveConfigAsNew(TaggingConfiguration taggingConfig, string newName)
        {
            string name = SelectedTaggingConfiguration.Name;
            Guid id = SelectedTaggingConfiguration.Model.ID;
            SelectedTaggingConfiguration.Model.Name = newName;
            SelectedTaggingConfiguration.Model.ID = Guid.NewGuid();
            _taggingConfigRepository.Save(taggingConfig);
            SelectedTaggingConfiguration.Model.Name = name;
            SelectedTaggingConfiguration.Model.ID = id;
        }

        private ObservableCollection<TaggingConfigurationWrapper> GetConfigurations()
        {
            // LoadConfigurations sets the field before it reads TaggingConfigurations, so those
            // inner reads return the new collection without loading again.
            // SelectInitialConfigration then sets the selection, which publishes the change event.
            if (_taggingConfigurations == null)
            {
                LoadConfigurations();
                SelectInitialConfigration();
                _taggingConfigurations.CollectionChanged += (s, e) =>
                {
                    DeleteConfigCommand.OnCanExecuteChanged();
                };
            }
            return _taggingConfigurations;
        }

        private void LoadConfigurations()
        {          
            List<TaggingConfiguration> taggingConfigs = _taggingConfigRepository.Get();
            for (int i = 0; i < taggingConfigs.Count; i++)
            {
                // Each configuration is adjusted before wrapping, so the wrappers see the adjusted
                // models.
                TaggingConfiguration.AddNewTaggingCategories(taggingConfigs[i]);
            }
            TaggingConfiguration.RemoveHostedPointBasedDetailsTaggingRule(taggingConfigs);

            _taggingConfigurations = new ObservableCollection<TaggingConfigurationWrapper>(taggingConfigs.Select(m => new TaggingConfigurationWrapper(m)));

            // With an empty repository, "Default Configuration" is created and saved, so the list
            // is never empty after loading.
            if (TaggingConfigurations.Count == 0)
            {
                _taggingConfigurations.Add(new TaggingConfigurationWrapper(TaggingConfiguration.CreateDefault("Default Configuration")));
                _taggingConfigRepository.Save(TaggingConfigurations[0].Model);
            }
            TaggingConfigurations.ForEachExt(x => x.Model.TaggingRules.ForEachExt(y => y.SetTagElementFaceOffsetVisibility()));
        }

        private void SelectInitialConfigration()
        {
            // The last selected configuration is found by Guid; if none matches, the first in the
            // list is used.
            TaggingConfigurationWrapper configWrapperr = TaggingConfigurations.FirstOrDefault(x=> x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid);
            SelectedTaggingConfiguration = configWrapperr ?? TaggingConfigurations.FirstOrDefault();
        }

        private void SaveSelecteConfigTaggingRuleOrder()
        {
            // Nothing is written while the tree has no nodes, so an empty tree never clears the
            // rules. Nothing is written while no configuration is selected, as during the first
            // load.
            if (_treeViewModel.TreeNodeViewModel.TreeNodes.Count == 0)
            {
                return;
            }
            if (_selectedTaggingConfiguration == null)
            {
                return;
            }

            // The rules are flattened by node and then by tab. Example: node 1 has tabs [r1, r2]
            // and node 2 has [r3], giving [r1, r2, r3]. Every tab must be a
            // TaggingTreeViewTabViewModel, or the cast throws InvalidCastException.
            SelectedTaggingConfiguration.Model.TaggingRules = _treeViewModel.TreeNodeViewModel.TreeNodes
                .SelectMany(d => d.TabsProvider.Select(x => ((TaggingTreeViewTabViewModel)x).Rule)).ToList();
        }

        private void AddNewConfig(TaggingConfiguration config)
        {
            var newWrapper = new TaggingConfigurationWrapper(config);
            // New configurations get SetTagTypes as well as the face offset visibility that loaded
            // ones receive in LoadConfigurations.
            newWrapper.Model.TaggingRules.ForEachExt(y => y.SetTagTypes());
            newWrapper.Model.TaggingRules.ForEachExt(y => y.SetTagElementFaceOffsetVisibility());
            TaggingConfigurations.Add(newWrapper);
            // Selecting the new last entry stores the tree order into the previous selection and
            // publishes the change.
            SelectedTaggingConfiguration = TaggingConfigurations.Last();

        }

        private TaggingConfiguration Duplicate(TaggingConfiguration configToCopy, string configName)
        {
            // The name is set again after CreateDefault, and the rules are taken from the source
            // configuration.
            var newconfig = TaggingConfiguration.CreateDefault(configName);
            newconfig.Name = configName;
            newconfig.TaggingRules = configToCopy.TaggingRules;
            return newconfig;
        }

        private void Initialize()
        {
            InitializeHanlders();
            InitializeCommands();
            View.cbConfigsA.ItemTemplate = (DataTemplate)View.Resources["ConfigurationItemTemplate"];
            // Bindings and commands are wired in View_Loaded instead of here.
            View.Loaded += View_Loaded;
            View.TreeConfigCreateNewMenuItem.Visibility = Visibility.Visible;
            View.btCommonSettings.Visibility = Visibility.Hidden;
        }

        private void InitializeHanlders()
        {
            PropertyChanged += (s, e) =>
            {
                // Only non-null selections are published, so clearing the selection sends no
                // event.
                if (e.PropertyName == nameof(SelectedTaggingConfiguration) && SelectedTaggingConfiguration != null)
                {
                    _eventAggregator.GetEvent<TaggingConfigurationChangeEvent>().Publish(SelectedTaggingConfiguration);
                }
            };
        }

        private void InitializeCommands()
        {
            SaveConfigCommand = new RelayCommand(ExecuteSaveConfigCommand);
            SaveAsConfigCommand = new RelayCommand(ExecuteSaveAsConfigCommand);
            DeleteConfigCommand = new RelayCommand(ExecuteDeleteConfigCommand, CanExecuteDeleteConfigCommand);
            RenameConfigCommand = new RelayCommand(ExecuteRenameConfigCommand);
            CreateNewConfigCommand = new RelayCommand(ExecuteCreateNewConfigCommand);
            OkCommand = new RelayCommand(ExecutOkCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        private void SetBindings()
        {
            Binding comboBoxBindingItemsA = new Binding();
            Binding comboBoxBindingSelectedItemA = new Binding();
            comboBoxBindingItemsA.Source = this;
            comboBoxBindingSelectedItemA.Source = this;
            // Binding the items source reads TaggingConfigurations, which loads the list if it has
            // not been read yet.
            comboBoxBindingItemsA.Path = new PropertyPath(nameof(TaggingConfigurations));
            comboBoxBindingSelectedItemA.Path = new PropertyPath(nameof(SelectedTaggingConfiguration));
            BindingOperations.SetBinding(View.cbConfigsA, ComboBox.ItemsSourceProperty, comboBoxBindingItemsA);
            BindingOperations.SetBinding(View.cbConfigsA, ComboBox.SelectedItemProperty, comboBoxBindingSelectedItemA);

            // On Close, CancelChanges stores the flag in ShowResult and closes the view.
            Close += CancelChanges;
        }

        private void SetCommands()
        {
            View.TreeConfigSaveAsMenuItem.Command = SaveAsConfigCommand;
            View.btSaveA.Command = SaveConfigCommand;
            View.TreeConfigDeleteMenuItem.Command = DeleteConfigCommand;
            View.TreeConfigRenameMenuItem.Command = RenameConfigCommand;
            View.TreeConfigCreateNewMenuItem.Command = CreateNewConfigCommand;
            View.buttonOk.Command = OkCommand;
            View.buttonOk.Content = Localization.GetString("Save");
            View.buttonCancel.Command = CancelCommand;
            View.buttonCancel.Content = Localization.GetString("Close");
            View.buttonCancel.Visibility = Visibility.Visible;
            // The Apply button is shown only when an executor was set before loading.
            if (_actionExecutor != null)
            {
                View.buttonActionByConfig.Command = ApplyCommand;
                View.buttonActionByConfig.Content = Localization.GetString("Apply");
                View.buttonActionByConfig.Visibility = Visibility.Visible;
            }
        }

        #region Events

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself, so bindings and commands are set up only once even
            // if Loaded fires again.
            View.Loaded -= View_Loaded;
            SetBindings();
            SetCommands();
        }

        private void CancelChanges(bool save)
        {
            ShowResult = save;
            View.Close();
        }
        #endregion
    }
}
