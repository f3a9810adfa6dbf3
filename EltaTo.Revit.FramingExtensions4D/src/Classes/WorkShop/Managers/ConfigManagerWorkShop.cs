/*
 * Runs the configuration window for smart-assembly workshop settings. It loads configurations from
 * a repository, fills the window's combo box, and binds the selected configuration to the window
 * through a new tree view model each time the selection changes. The first constructor works from
 * the saved repository: it seeds default configurations when none exist, then selects the
 * requested or the default one. The second constructor shows a given list for one instance and
 * hides the save, save-as, rename and delete controls. Save, save-as, rename and delete write or
 * remove files. Reload then re-reads the repository and reselects DefaultConfigName. Every handler
 * except rename swallows its exceptions.
 */
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Common.Model;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class ConfigManagerWorkShop : ConfigManagerBase, IConfigManagerVM<SmartAssembliesTreeWindowVM>
    {
        /// <summary>
        /// Obtained from GetRepository in both constructors. Reload refreshes it in place with
        /// ReLoad.
        /// </summary>
        private readonly AssemblyWorkshopConfigRepository _repository;
        /// <summary>
        /// Set only by the instance-window constructor. It makes SaveAndSetDefaultConfig return
        /// false without saving.
        /// </summary>
        private readonly bool isInstanceConfiguration;
        /// <summary>
        /// One aggregator per manager. It is passed to every view model that GetCurentConfigVM
        /// builds, so those view models share one event channel.
        /// </summary>
        private IEventAggregator _eventAggregator = new EventAggregator();
                                                       
        public ConfigManagerWorkShop(TreeConfigMainWindow form, Document doc, string activateConfiguration = "") : base(doc, form)
        {
             
            PathToConfigs = GLOBAL_PARAMETERS.GetDimensioningConfigPath();           
            _repository = AssemblyWorkshopConfigRepository.GetRepository();
            var items = _repository.GetConfigBaseInfo();
            // DefaultConfigName is read before the seeding below. It therefore keeps whatever name
            // the repository held at that moment.
            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            if (!_repository.Configurations.Any())
            {
                // Seeded defaults are added only to this list for the combo box. Only the default
                // name is persisted here.
                items.AddRange(SmartAssembliesCache.CreateDefaultConfigurations());
                _repository.DefaultConfigInfo.ConfigurationName = "Example with Sdim";
                _repository.DefaultConfigInfo.Persist();
            }            
         

            // This must run before CbConfigs is touched, because it assigns CbConfigs from the
            // window. It also subscribes the handlers, so the selections below already fire
            // ComboBox_SelectionChanged.
            InitConfigManagerWorkShop(items);


            var activeConf = _repository.GetDefaultConfig();

            if (!string.IsNullOrWhiteSpace(activateConfiguration))
            {
                try
                {
                    // First throws when no configuration has the requested name. The catch then
                    // keeps the repository default.
                    var requestedConfiguration = _repository.Configurations.First(x => x.Item.ConfigurationName == activateConfiguration);
                    if (requestedConfiguration != null)
                        activeConf = requestedConfiguration;
                }
                catch { }
            }
               
            if (activeConf != null && activeConf.Item != null)
            {
                CbConfigs.SelectedItem = activeConf.Item;
            }

            // With exactly one entry, that entry is selected even if no configuration matched
            // above.
            if (CbConfigs.Items != null && CbConfigs.Items.Count == 1)
            {
                CbConfigs.SelectedIndex = 0;
            }

            // Binds the current configuration and sets the delete item's state even when no
            // selection event fired.
            RefreshControls();

        }

        /// <summary>
        /// used for instance windows
        /// </summary>
        /// <param name="form"></param>
        /// <param name="doc"></param>
        /// <param name="configurations"></param>
        /// <param name="activeConfigIndex"></param>
        public ConfigManagerWorkShop(TreeConfigMainWindow form, Document doc, List<SmartAssembliesSettingsVM> configurations, int activeConfigIndex) : base(doc, form)
        {
            isInstanceConfiguration = true;
            PathToConfigs = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
            _repository = AssemblyWorkshopConfigRepository.GetRepository();
            // An out-of-range activeConfigIndex throws here, and nothing catches it, so
            // construction fails.
            DefaultConfigName = configurations[activeConfigIndex].ConfigurationName;
            InitConfigManagerWorkShop(configurations);

            CbConfigs.SelectedIndex = activeConfigIndex;
            RefreshControls();
            // Instance configurations are edited in place, so the file-level commands are hidden.
            SetButtonVisibility(System.Windows.Visibility.Hidden);
        }
        
        void HideOldUiSettingsTreeViewModelChanged()
        {
            RefreshControls();
        }

        void SetButtonVisibility(Visibility visibility)
        {
            Window.TreeConfigSaveAsMenuItem.Visibility = visibility;
            Window.TreeConfigDeleteMenuItem.Visibility = visibility;
            Window.TreeConfigRenameMenuItem.Visibility = visibility;
            Window.btSaveA.Visibility = visibility;
        }

        /// <summary>
        /// Called once from each constructor. Every call adds another subscription to the menu
        /// items, the button and the combo box.
        /// </summary>
        public void InitConfigManagerWorkShop(List<SmartAssembliesSettingsVM> items)
        {
            CbConfigs = Window.cbConfigsA;
            Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            Window.TreeConfigRenameMenuItem.Click += btRename_Click;
            Window.btSaveA.Click += btSave_Click;
            CbConfigs.SelectionChanged += ComboBox_SelectionChanged;
                       
            InitDimensionTypes(items, Doc);
            // ItemsSource is set after InitDimensionTypes, so the listed configurations already
            // hold the project's type lists.
            CbConfigs.ItemsSource = items;
            CbConfigs.DisplayMemberPath = "ConfigurationName";
        }



        /// <summary>
        /// Loads the project's dimension types, text note types and the saved smart-dimension
        /// templates once, then gives the same lists to every configuration. In every configuration
        /// it also turns off the TotalDimenison priority item.
        /// </summary>
        public static void InitDimensionTypes(List<SmartAssembliesSettingsVM> configurations, Document doc)
        {
            try
            {
                List<ElementAndIdAndName> dts = DimensionTypeConfigItem.GetAllDimensionTypesInProject(doc);

                List<ElementAndIdAndName> tnt = DimensionTypeConfigItem.GetAllTextNoteTypesInProject(doc);

                List<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsTemplates = SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations();

                configurations.ForEach(x => { x.DimesnionPrioritys.DimensionTextNoteType.SetAllTemplates<TextNoteType>(doc, tnt); });
                configurations.ForEach(x => { x.CommonDimensionType.SetAllTemplates<DimensionType>(doc, dts); });                
                configurations.ForEach(x => { x.TotalDimensionType.SetAllTemplates<DimensionType>(doc, dts); });//total dimension type 
                // If a configuration has no TotalDimenison entry, Find returns null and this line
                // throws. The outer catch then skips all remaining configurations and the later
                // steps.
                configurations.ForEach(x => { x.DimesnionPrioritys.Priority.Find(y => y.Item == DimensionableItemType.TotalDimenison).IsEnabled = false; });
                configurations.ForEach(x => { x.SmartDimensionSettings.SetAllTemplates(smartDimensionsTemplates); });

                // Links two callbacks in each configuration. A change of the combo's current item
                // calls the priority list, and an on/off change in the priority list calls the
                // combo. The direct call below syncs their starting state. Each configuration has
                // its own try, so one failure does not stop the others.
                configurations.ForEach(x =>
                {
                    try
                    {
                        x.DimesnionPrioritys.WireSmartDimensionOnOffChanged();
                        x.SmartDimensionSettings.DimensionsComboboxVm._currentItemChangedCallback = x.DimesnionPrioritys.UseSmartDimensionsConfigurationChanged;
                        x.DimesnionPrioritys.SmartDimensionItemOnOffChangeCallback = x.SmartDimensionSettings.DimensionsComboboxVm.PriorityItemSmartDimensionsOnOffChanged;
                        x.DimesnionPrioritys.UseSmartDimensionsConfigurationChanged(x.SmartDimensionSettings.DimensionsComboboxVm);
                    }
                    catch { }
                });
            }
            catch { }
        }

        /// <summary>
        /// Save-as asks for a name, checks that it is a valid file name, and asks before
        /// overwriting an existing configuration. It then writes the current configuration under
        /// the new name and reloads with the copy selected.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string configNameNew = null;
                var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (currentConfig != null)
                {
                    var nameDialog = new GetValue(false);
                    nameDialog.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    nameDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterDimRule");

                    if (configNameNew != "Select Configuration") nameDialog.tbValue.Text = currentConfig.ConfigurationName + " 2";
                    else
                        nameDialog.tbValue.Text = "Framing Configuration";
                    nameDialog.Owner = Window;
                    nameDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var res = nameDialog.ShowDialog();
                    if (res.HasValue && res.Value)
                    {
                        configNameNew = nameDialog.tbValue.Text;


                        if (FileNameUtils.IsFileNameValid(configNameNew, true))
                        {
                            if (configNameNew != "Select Configuration")
                            {
                                if (_repository.GetConfiguration(configNameNew) != null)
                                    if (!MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(configNameNew)) return;

                                currentConfig.Persist(configNameNew);
                                SmartAssembliesSettingsVM savedCopy = SmartAssembliesSettingsVM.Get(configNameNew);
                                if (savedCopy != null)
                                {
                                    // The copy that is read back gets a new GUID and loses the
                                    // predefined flag. This separates it from its source and lets
                                    // RefreshControls enable delete for it.
                                    savedCopy.ConfigurationName = configNameNew;
                                    savedCopy.GUID = Guid.NewGuid().ToString();
                                    savedCopy.IsPedefinedConfig = false;
                                    savedCopy.Persist("");
                                }

                                // Reload looks for DefaultConfigName, so the new copy becomes the
                                // selection.
                                DefaultConfigName = configNameNew;
                                Reload();
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes the XML file named after the selected configuration, then reloads.
        /// RefreshControls disables this item for predefined configurations.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (currentConfig != null)
                {
                    DeleteFile(currentConfig.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }


        /// <summary>
        /// This handler has no try/catch, so a failure in the dialog, the save or Reload reaches
        /// the event's caller.
        /// </summary>
        void btRename_Click(object sender, RoutedEventArgs e)
        {
            var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
            if (currentConfig != null)
            {
                string configNameNew = null;
                var nameDialog = new GetValue(false);
                nameDialog.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                nameDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterDimRule");

                nameDialog.tbValue.Text = currentConfig.ConfigurationName + " 2";
                nameDialog.Owner = Window;
                nameDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The existing names are handed to the dialog as reserved.
                nameDialog.ReservedNames = _repository.Configurations.Select(x => x.Item.ConfigurationName).ToList();
                var res = nameDialog.ShowDialog();
                if (res.HasValue && res.Value)
                {
                    configNameNew = nameDialog.tbValue.Text;


                    if (FileNameUtils.IsFileNameValid(configNameNew, true))
                    {
                        // Saves under the new name first and deletes the old file only when
                        // the new one reads back; a failed save restores the old name.
                        string configNameOld = currentConfig.ConfigurationName;
                        currentConfig.ConfigurationName = configNameNew;
                        currentConfig.Persist("");
                        if (SmartAssembliesSettingsVM.Get(configNameNew) == null)
                        {
                            currentConfig.ConfigurationName = configNameOld;
                            return;
                        }
                        // A rename that changes only letter case, such as "Beam" to "beam", names
                        // the same file on a case-insensitive file system. Deleting the old name
                        // would then remove the file that was just written.
                        if (!string.Equals(configNameOld, configNameNew, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(configNameOld);
                        }
                        DefaultConfigName = configNameNew;
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected configuration under its current name. Nothing is written when there
        /// is no selection.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (currentConfig != null)
                {
                    currentConfig.Persist("");
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the combo box from a fresh read of the repository, then restores the selection.
        /// </summary>
        public void Reload()
        {
            try
            {
                _repository.ReLoad();
                var listConfigs = _repository.GetConfigBaseInfo();
                if (_repository.Configurations.Count() == 0)
                {
                    // The placeholder is never persisted. It only keeps the combo box from being
                    // empty when no configurations exist.
                    var create_uiSettins = new SmartAssembliesSettingsVM();
                    create_uiSettins.ConfigurationName = "-- Select Configuration --";
                    listConfigs.Add(create_uiSettins);
                }

                InitDimensionTypes(listConfigs, Doc);

                CbConfigs.ItemsSource = listConfigs;
                CbConfigs.DisplayMemberPath = "ConfigurationName";

                /* select default item*/
                try
                {
                    // When DefaultConfigName is blank, no selection is set here.
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        var res = listConfigs.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (res != null)
                        {
                            CbConfigs.SelectedItem = res;
                        }
                        else
                        {
                            // If the default name is no longer present, for example after a
                            // delete, the first entry is selected.
                            if (CbConfigs.Items.Count > 0)
                            {
                                CbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch { }
                RefreshControls();

            }
            catch { }
        }

        /// <summary>
        /// bind model and Enable/disable Delete Menu item
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                // Each call builds a new view model from the current selection.
                Window.BindCurrentConfig(GetCurentConfigVM());
                var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                // Delete stays enabled when nothing is selected. Only a predefined selection
                // disables it.
                if (currentConfig != null && currentConfig.IsPedefinedConfig)
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                }

            }
            catch { }
        }


        /// <summary>
        /// Never returns null. With no selection it returns a new, empty settings object.
        /// </summary>
        internal SmartAssembliesSettingsVM GetCurentConfig()
        {

            try
            {
                var currentConfig = CbConfigs.SelectedItem as SmartAssembliesSettingsVM;
                if (currentConfig != null)
                {
                    return currentConfig;
                }
            }
            catch { }

            return new SmartAssembliesSettingsVM();

        }

        /// <summary>
        /// If building the view model with ProjectDocument throws, it is built again without the
        /// document.
        /// </summary>
        public SmartAssembliesTreeWindowVM GetCurentConfigVM()
        {
            try
            {
                return new SmartAssembliesTreeWindowVM(GetCurentConfig(), _eventAggregator) { ProjectDocument = Doc };
            }
            catch { }
            return new SmartAssembliesTreeWindowVM(GetCurentConfig(), _eventAggregator);

        }

        /// <summary>
        /// Binds the newly selected configuration and updates the delete item.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Window.BindCurrentConfig(GetCurentConfigVM());
                RefreshControls();
            }
            catch { }
        }

        /// <summary>
        /// Records the current configuration's name as the repository default and persists it.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

        /// <summary>
        /// For instance windows, returns false without saving. Otherwise it saves the selection,
        /// records it as the default, and returns true even if those steps failed, since both
        /// swallow their errors.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            if (isInstanceConfiguration) return false;
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch { }
            return true;
        }
    }
}
