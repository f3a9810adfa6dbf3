/*
 * Connects a repository of XML configurations to a tree configuration window. It fills the
 * window's combo box with the stored configurations and wires the save, save-as, delete, rename
 * and create-new controls. Whenever the selection changes, it rebinds the form to the selected
 * configuration's view model. Initalize must run before any other member is used, because every
 * method reads _repository, _form or cbConfigs. The combo's selected item is the current
 * configuration, and _refresh suppresses selection handling while ReloadUI swaps items. Virtual
 * hooks let derived managers act before a save, after configurations are read and after the
 * selection changes.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Utilities.AppDomainUtils;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public partial class GenericConfigManager<T, Y> : IConfigManagerVM<Y>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        where Y : TreeWindowVM
    {
        #region Events

        /// <summary>
        /// Each On* helper raises its event with a null-conditional call, so having no subscribers
        /// is fine.
        /// </summary>
        public event EventHandler<ConfigurationDuplicatedEventArgs> ConfigurationDuplicated;
        void OnConfigurationDuplicated(ConfigurationDuplicatedEventArgs args)
        {
            ConfigurationDuplicated?.Invoke(this, args);
        }
        
        public event EventHandler<ConfigurationRenamedEventArgs> ConfigurationRenamed;
        void OnConfigurationRenamed(ConfigurationRenamedEventArgs args)
        {
            ConfigurationRenamed?.Invoke(this, args);
        }
       
        public event EventHandler<ConfigurationDeletedEventArgs> ConfigurationDeleted;
        void OnConfigurationDeleted(ConfigurationDeletedEventArgs args)
        {
            ConfigurationDeleted?.Invoke(this, args);
        }
        
        public event EventHandler<ConfigurationChangedEventArgs<T>> ConfigurationChanged;
       

        void OnConfigurationChanged(ConfigurationChangedEventArgs<T> args)
        {
            ConfigurationChanged?.Invoke(this, args);
        }

        #endregion
        
        #region Fields

        protected GenericRepository<T> _repository;
        protected TreeConfigMainWindow _form;

        public Document _doc;

        public string _defaultConfigName = "";

        public ComboBox cbConfigs;
        
        readonly Dictionary<string, Y> _configurationVm = new Dictionary<string, Y>();
        
        string _pathToConfigs;

        Func<T, Y> _constructTreeWindowVmCallback;
        /// <summary>
        /// When this is false, ComboBox_SelectionChanged does nothing. ReloadUI sets it to
        /// refreshForm around its item and selection swaps and then restores true.
        /// </summary>
        bool _refresh = true;

        bool _getValueWindowReservedNames;

        #endregion

        #region constructors

        /// <summary>
        /// This constructor leaves every field unset, so a derived class must call Initalize
        /// itself.
        /// </summary>
        public GenericConfigManager()
        {
           
        }
        
        public GenericConfigManager(GenericRepository<T> repository, Func<T, Y> constructTreeWindowVmCallback, TreeConfigMainWindow form, Document doc, string activateConfiguration ="")
        {
            Initalize(repository, constructTreeWindowVmCallback, form, doc, activateConfiguration);
        }

        protected void Initalize(GenericRepository<T> repository, Func<T, Y> constructTreeWindowVmCallback, TreeConfigMainWindow form, Document doc, string activateConfiguration)
        {
            // Each call adds another subscription to every control handler, so this is meant to
            // run once per form.
            _constructTreeWindowVmCallback = constructTreeWindowVmCallback;
            _doc = doc;
            _form = form;
            _repository = repository;
            // The folder is cached here because DeleteFile builds its full paths from it.
            _pathToConfigs = repository.GetPath();
            
            // ReloadUI uses this name to reselect the default configuration after reloading.
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            cbConfigs = _form.cbConfigsA;
            _form.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            _form.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            _form.TreeConfigRenameMenuItem.Click += btRename_Click;
            _form.btSaveA.Click += btSave_Click;
            _form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;
            cbConfigs.SelectionChanged += ComboBox_SelectionChanged;
            
            // Reading can trigger OnNoConfigurationsFound and always triggers the read hook, both
            // before the list is bound to the combo.
            List<T> configaFromRepository = GetConfigsFromrepository();
            cbConfigs.ItemsSource = configaFromRepository;
            cbConfigs.DisplayMemberPath = "ConfigurationName";

            // The repository's default is selected unless activateConfiguration names an existing
            // configuration. For example, with configurations A and B and activateConfiguration
            // "B", B is selected.
            var selectedConfig = _repository.GetDefaultConfig();
            
            if(!string.IsNullOrWhiteSpace(activateConfiguration))
            {
                try
                {
                    // First throws when no name matches. The catch then leaves the default
                    // selection in place.
                    var c = _repository.Configurations.First(p => p.Item.ConfigurationName == activateConfiguration);
                    if (c != null)
                    {
                        selectedConfig = c;
                    }
                }
                catch
                {
                    // ignored
                }
            }

            if (selectedConfig?.Item != null)
            {
                cbConfigs.SelectedItem = selectedConfig.Item;
            }

            // When there is exactly one configuration, it is selected whatever happened above.
            if(cbConfigs.Items!= null && cbConfigs.Items.Count == 1)
            {
                cbConfigs.SelectedIndex = 0;
            }
            
            // The form is bound even when nothing is selected. In that case GetCurentConfig
            // supplies a fresh T.
            RefreshControls();
        }

        protected void SetGetValueReservedNames()
        {
            _getValueWindowReservedNames = true;
        }

        #endregion

        
        protected virtual void BeforeConfigurationSave(T result)
        {
            
        }
        
        #region Event saving/deleting/searching for configuration provider

        /// <summary>
        /// The error box appears when persisting returns false or throws.
        /// </summary>
        public virtual void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (!PersistCurrentConfig())
            {
                System.Windows.MessageBox.Show("The configuration could not be saved.", "Save", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// BeforeConfigurationSave runs first so a derived class can adjust the configuration
        /// before Persist(""). Any exception turns into false.
        /// </summary>
        private bool PersistCurrentConfig()
        {
            try
            {
                var result = GetCurentConfig();
                if (result != null)
                {
                    BeforeConfigurationSave(result);
                    return result.Persist("");
                }
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// A true result means stop. It is returned only when a configuration with this name exists
        /// and the overwrite prompt helper returned false. A name not in the repository gives
        /// false.
        /// </summary>
        protected virtual bool CheckFileExists(string name)
        {
            if (_repository.GetConfiguration(name) != null)
            {
               return  !MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(name);
            }
            return false;
        }


        /// <summary>
        /// The repository is reloaded before the UI. An exception from either step is swallowed and
        /// leaves the combo as it was.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                ReloadUI(refreshForm);
            }
            catch
            {
                
            }
        }

        public void ReloadUI(bool refreshForm = true)
        {
            try
            {
                var configs = GetConfigsFromrepository();
                // With refreshForm false, the SelectionChanged events raised by the two
                // assignments below are ignored, and _refresh is reset to true straight after.
                _refresh = refreshForm;
                // Clearing ItemsSource first makes the combo rebuild its items even if the same
                // list instance is assigned again.
                cbConfigs.ItemsSource = null;
                cbConfigs.ItemsSource = configs;
                _refresh = true;
                cbConfigs.DisplayMemberPath = "ConfigurationName";
                try
                {
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        // The default is matched by ConfigurationName. SelectedItem is nulled
                        // first so the reselection still counts as a change.
                        var defaultConfig = configs.Find(p => p.ConfigurationName == _defaultConfigName);
                        if (defaultConfig != null)
                        {
                            _refresh = refreshForm;
                            cbConfigs.SelectedItem = null;
                            cbConfigs.SelectedItem = defaultConfig;
                            _refresh = true;
                        }
                        else if(cbConfigs.Items.Count > 0)
                        {
                            cbConfigs.SelectedIndex = 0;
                        }
                    }
                }
                catch
                {
                }
                // This covers an empty default name or an exception above. For example, two
                // configurations and no selection lead to index 0.
                if (cbConfigs.SelectedIndex == -1 && cbConfigs.Items.Count > 0)
                {
                    cbConfigs.SelectedIndex = 0;
                }

                // Selections made while _refresh was false did not rebind the form, so the form is
                // refreshed here only when asked.
                if (refreshForm)
                {
                    RefreshControls();
                }
                
            }
            catch
            {
            }
        }

        public List<T> GetConfigsFromrepository()
        {
            // Both hooks receive the same list that is returned, so any entries they add or remove
            // show up in the combo.
            var configsFromRepository = _repository.GetConfigBaseInfo(false);
            
            if (!configsFromRepository.Any())
            {
                OnNoConfigurationsFound(configsFromRepository);
            }

            OnAllConfigurationsWasReadFromRepository(configsFromRepository);
            
            return configsFromRepository;
        }
        
        protected virtual void OnAllConfigurationsWasReadFromRepository(List<T> configsFromRepository)
        {
            
        }

        protected virtual void RefreshControls()
        {
            try
            {
                // The form is rebound first. After that, Delete is enabled only when the
                // configuration is not marked predefined. With nothing selected, the flag is read
                // from a fresh T.
                _form.BindCurrentConfig(GetCurentConfigVM());
                var config = GetCurentConfig();
                if (config != null)
                {
                    _form.TreeConfigDeleteMenuItem.IsEnabled = !config.IsPedefinedConfig;
                }
            }
            catch
            {
            }
        }
        
        public T GetCurentConfig()
        {
            try
            {
                // The cast throws if the selected item is not a T. The catch then falls through to
                // a new instance.
                var selectedItem = (T)cbConfigs.SelectedItem;

                if (selectedItem != null)
                {
                    return selectedItem;
                }
            }
            catch
            {
                // ignored
            }
            // This never returns null. With nothing selected, each call builds a different new T.
            return new T();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // This is skipped while ReloadUI suppresses selection handling.
                if (_refresh)
                {
                    _form.BindCurrentConfig(GetCurentConfigVM());
                    // The virtual hook runs before subscribers to ConfigurationChanged are
                    // notified.
                    OnConfigurationChanged(GetCurentConfig());
                    RefreshControls();
                    OnConfigurationChanged(new ConfigurationChangedEventArgs<T>(GetCurentConfig()));
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// This is empty by default and is called with the newly selected configuration on every
        /// handled selection change.
        /// </summary>
        protected virtual void OnConfigurationChanged(T configuration)
        {
            
        }

        #endregion
        
        #region Saving as default

        public virtual bool SaveAndSetDefaultConfig()
        {
            try
            {
                // The default is persisted only after the current configuration saves. The save
                // result is what gets returned.
                var result = PersistCurrentConfig();
                if (result)
                {
                    PersistDefault();
                }
                return result;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        public void DeleteFile(string fileName)
        {
            try
            {
                // The full path is the configuration folder, the file name and ".xml". For
                // example, folder C:\Configs and name "Main" give C:\Configs\Main.xml. Any failure
                // is swallowed.
                ApplicationData.DeleteFileByFullPath(System.IO.Path.Combine(_pathToConfigs, fileName) + ".xml");
            }
            catch(Exception e)
            {
            }
        }
    }
}
