/*
 * Connects the tree configuration window to the CNC nailing configuration repository. The
 * constructor wires the save, save-as, rename and delete menu items and the configuration combo
 * box to handlers. It fills the combo box, adding a placeholder when no files exist, selects the
 * stored default, and binds the selected configuration into the window. The file handlers persist
 * or delete files, set DefaultConfigName and call Reload. Reload re-reads the repository, refills
 * the combo box and reselects by that name. The _refresh flag lets Reload change the combo box
 * without rebinding the window. PersistDefault and SaveAndSetDefaultConfig record the selected
 * configuration as the default.
 */
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class ConfigManagerCncNailingSettings : ConfigManagerBase, IConfigManagerVM<CncNailingConfigurationTreeWindowVM>
    {
        CncNailingSettingsConfigurationRepository _repository;

        #region CONSTRUCTORS

        /// <summary>
        /// While this flag is false, ComboBox_SelectionChanged skips rebinding. Reload clears it
        /// only around its own ItemsSource and SelectedItem assignments.
        /// </summary>
        bool _refresh = true;

        public ConfigManagerCncNailingSettings(EltaTo.CommonControls.UI.TreeConfiguration.TreeConfigMainWindow form, Document doc) : base(doc, form)
        {
            PathToConfigs = CncNailingConfigurationVM.GetPath();

            _repository = new CncNailingSettingsConfigurationRepository(PathToConfigs);

            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            CbConfigs = base.Window.cbConfigsA;
            base.Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            base.Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            base.Window.TreeConfigRenameMenuItem.Click += btRename_Click;
            base.Window.btSaveA.Click += btSave_Click;
            CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            var lst = _repository.GetConfigBaseInfo();

            // Here the placeholder is also persisted under "SelectConfiguration"; the placeholder
            // that Reload adds is not persisted.
            if (_repository.Configurations.Count() == 0)
            {
                CncNailingConfigurationVM placeholder = new CncNailingConfigurationVM();
                placeholder.ConfigurationName = "-- Select Configuration --";
                placeholder.Persist("SelectConfiguration");
                lst.Add(placeholder);
            }

            CbConfigs.ItemsSource = lst;
            CbConfigs.DisplayMemberPath = "ConfigurationName";

            var defaultConfig = _repository.GetDefaultConfig();

            if (defaultConfig != null && defaultConfig.Item != null)
            {
                CbConfigs.SelectedItem = defaultConfig.Item;
            }

            // With exactly one item, such as the lone placeholder, that item is selected even if
            // no default matched.
            if (CbConfigs.Items != null && CbConfigs.Items.Count == 1)
            {
                CbConfigs.SelectedIndex = 0;
            }

            RefreshControls();
        }

        #endregion CONSTRUCTORS

        #region BUTTONS METHODS

        /// <summary>
        /// Asks for a name, prefilled with the current name or, for the placeholder, "Sheathing
        /// Configuration". Invalid file names, the placeholder name and names held by another
        /// configuration are refused, unless the user agrees to overwrite. The configuration is
        /// persisted under the new name, read back, given a new GUID and marked not predefined,
        /// then persisted again. Reload(false) then selects it without refreshing the form.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string fileName = null;
                CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (config != null)
                {
                    GetValue window = new GetValue(false);
                    window.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    window.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    if (config.ConfigurationName != "-- Select Configuration --")
                        window.tbValue.Text = config.ConfigurationName;
                    else
                    {
                        window.tbValue.Text = "Sheathing Configuration";
                    }
                    window.Owner = Window;
                    window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    var result = window.ShowDialog();
                    if (result != null && result.HasValue && result.Value == true)
                    {
                        fileName = window.tbValue.Text;

                        if (FileNameUtils.IsFileNameValid(fileName, true))
                        {
                            if (fileName != "-- Select Configuration --" && !IsNameUsedByOther(fileName, config))
                            {
                                config.Persist(fileName);
                                var newConfig = CncNailingConfigurationVM.Get(fileName);
                                if (newConfig != null)
                                {
                                    newConfig.ConfigurationName = fileName;
                                    newConfig.GUID = Guid.NewGuid().ToString();
                                    newConfig.IsPedefinedConfig = false;
                                    newConfig.Persist("");
                                }
                                DefaultConfigName = fileName;
                                Reload(false);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// DefaultConfigName is left as it is, so deleting the default makes Reload fall back to
        /// the first item.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (config != null )
                {
                    DeleteFile(config.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }

        /// <summary>
        /// The old file is deleted while ConfigurationName still holds the old name, and only then
        /// is the configuration renamed and persisted.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
            if (config != null)
            {
                string fileName = null;

                GetValue window = new GetValue(false);
                window.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                window.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName"); ;
                window.tbValue.Text = config.ConfigurationName;
                window.Owner = Window;
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                var result = window.ShowDialog();
                if (result != null && result.HasValue && result.Value == true)
                {
                    fileName = window.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(fileName, true) && !IsNameUsedByOther(fileName, config))
                    {
                        DeleteFile(config.ConfigurationName);
                        config.ConfigurationName = fileName;
                        config.Persist("");
                        DefaultConfigName = fileName;
                        Reload(false);
                    }
                }
            }
        }

        /// <summary>
        /// The placeholder is never saved under its own name; saving it opens the save-as flow
        /// instead.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (config != null)
                {
                    if (config.ConfigurationName != "-- Select Configuration --")
                        config.Persist("");
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch { }
        }

        #endregion BUTTONS METHODS

        #region METHODS

        /// <summary>
        /// Re-reads the repository, refills the combo box, reselects by DefaultConfigName and, when
        /// refreshForm is true, refreshes the bound controls.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();

                var configurations = _repository.GetConfigBaseInfo();
                // This placeholder exists only in memory and keeps the combo box from being empty.
                if (_repository.Configurations.Count() == 0)
                {
                    CncNailingConfigurationVM placeholder = new CncNailingConfigurationVM();
                    placeholder.ConfigurationName = "-- Select Configuration --";
                    configurations.Add(placeholder);
                }

                _refresh = refreshForm;
                CbConfigs.ItemsSource = configurations;
                _refresh = true;
                CbConfigs.DisplayMemberPath = "ConfigurationName";

                try
                {
                    // When DefaultConfigName is blank, the combo box keeps whatever selection it
                    // ends up with.
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        var c = configurations.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (c != null)
                        {
                            _refresh = refreshForm;
                            CbConfigs.SelectedItem = c;
                            _refresh = true;
                        }
                        else if (CbConfigs.Items.Count > 0)
                        {
                            // This selection is made with _refresh true, so it rebinds the window
                            // even when refreshForm is false.
                            CbConfigs.SelectedIndex = 0;
                        }
                    }
                }
                catch { }
                if (refreshForm)
                {
                    RefreshControls();
                }
            }
            catch { }
        }

        /// <summary>
        /// Binds a new view model that wraps the selected configuration, and disables delete for
        /// predefined configurations.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                base.Window.BindCurrentConfig(GetCurentConfigVM());
                CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (config != null && config.IsPedefinedConfig)
                {
                    base.Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    base.Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// The result is never null; with no selection, a new empty configuration is returned.
        /// </summary>
        public CncNailingConfigurationVM GetCurentConfig()
        {
            try
            {
                CncNailingConfigurationVM config = CbConfigs.SelectedItem as CncNailingConfigurationVM;
                if (config != null)
                {
                    return config;
                }
            }
            catch { }
            return new CncNailingConfigurationVM();
        }

        /// <summary>
        /// True when another configuration already has the name and the user declines to overwrite it.
        /// </summary>
        private bool IsNameUsedByOther(string name, CncNailingConfigurationVM current)
        {
            // Names are compared case-insensitively, so renaming "Wall A" to "wall a" matches the
            // current configuration and is not refused. The overwrite prompt appears only when
            // another configuration holds the name.
            return _repository.GetConfigBaseInfo().Any(x =>
                string.Equals(x.ConfigurationName, name, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(x.ConfigurationName, current.ConfigurationName, StringComparison.OrdinalIgnoreCase))
                && !EltaTo.CommonControls.UI.MessageBoxEx.MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(name);
        }

        #endregion METHODS

        #region EVENTS

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // RefreshControls binds again and updates the delete item as well.
                if (_refresh)
                {
                    base.Window.BindCurrentConfig(GetCurentConfigVM());
                    RefreshControls();
                }
            }
            catch { }
        }

        #endregion EVENTS

        #region INTERFACE

        /// <summary>
        /// Stores the selected configuration's name as the default, so the next repository load
        /// selects it.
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

        public CncNailingConfigurationTreeWindowVM GetCurentConfigVM()
        {
            return new CncNailingConfigurationTreeWindowVM(GetCurentConfig());
        }

        /// <summary>
        /// Passes null sender and arguments to the save handler, which opens the save-as dialog
        /// when the placeholder is selected. It returns true whatever happens.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {

                btSave_Click(null, null);
                PersistDefault();
            }
            catch { }
            return true;
        }

        #endregion INTERFACE
    }
}
