/*
 * Drives a configuration combo box and its Save, Save As, Rename and Delete buttons for one kind
 * of XML-backed configuration T. A derived class creates the repository and then calls Initalize,
 * which stores confData, wires the button and selection handlers, fills the combo sorted by name
 * and selects a starting entry. Every selection change and every Reload ends in RefreshControls,
 * which hands the current configuration to the injected binder and sets the buttons from the
 * item's IsPedefinedConfig and IsValid flags. The handlers that change files persist through
 * T.Persist with confData, then set DefaultConfigName and call Reload to re-select by that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Windows.Documents;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using System.Windows.Threading;
using EltaTo.Utilities.AppDomainUtils;
using System.Windows.Media.Animation;
using Autodesk.Revit.Attributes;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.CommonControls.Resources;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.MenuBuilder;
using EltaTo.CompoundStructureExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.UI.Selection;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Wpf.Preload;
using System.Windows.Interop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.Data;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Repository.Common;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// T needs a public parameterless constructor, because GetCurentConfig and Save As fall back to
    /// new T() when nothing is selected.
    /// </summary>
    public class XMConfigurationManagerBaseW<T> : ConfigManagerBaseW
         where T : IXmlConfigurationBaseWithConfigurationData<T>, new()
    {
        /// <summary>
        /// When false, Rename is disabled for predefined configurations along with Delete; derived
        /// managers set it before Initalize.
        /// </summary>
        protected bool AllowRenameOfPredefinedConfigs = false;


        #region поля
        BearingType frameHostBearingType;


        /// <summary>
        /// Copied from confData in Initalize and passed to the binder on every refresh.
        /// </summary>
        ConfigurationType CT;
         /// <summary>
         /// Set only in Initalize and passed to every Persist call made by the button handlers.
         /// </summary>
         FrameConfigurationData confData;
        XmlConfigurationRepositoryBase<T> _repository;

       private IBindCondigurationToFramingWindow _bindConfigToViewImplementation;

        public XMConfigurationManagerBaseW(MainWindow form, Document doc, IBindCondigurationToFramingWindow bindConfigToViewImplementation) : base(doc, form)
        {
            _bindConfigToViewImplementation = bindConfigToViewImplementation;
        }

        #endregion

        public XmlConfigurationRepositoryBase<T> Repository
        {
            get
            {
                return _repository;
            }
            set
            {
                _repository = value;
            }
        }


        /// <summary>
        /// Must run after construction and before the user acts, because confData, CT and
        /// Repository are set only here. Each call attaches the button and selection handlers
        /// again.
        /// </summary>
        public void Initalize(FrameConfigurationData confData, string activateConfiguration, XmlConfigurationRepositoryBase<T> repository

       )
        {
            this.confData = confData;
            CT = confData.CT;

            this.frameHostBearingType = confData.BearingTypeOf;
            this.PathToConfigs = repository.PathToDirectory;

            this.Repository = repository;

            // Reload uses this remembered name to restore the selection; Save As and Rename
            // overwrite it with the new name.
            this.DefaultConfigName = this.Repository.DefaultConfigInfo.ConfigurationName;


            this.CbConfigs = this.Window.cbConfigs;


            Window.btSaveAs.Click += btSaveAsA_Click;
            Window.btDelete.Click += btDelete_Click;
            Window.btRename.Click += btRename_Click;
            Window.btSave.Click += btSave_Click;
            CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

           

            // Selection order: start with the repository's stored default config, then replace it
            // with the entry named activateConfiguration when one matches. First throws when no
            // entry has that name, and the empty catch then leaves the stored default in place.
            // Example: an activateConfiguration of "Window A" with no such entry keeps the
            // default.
            var configs = BindConfigurations();
            var defaultConfig = default(T);
            var deserializedDefaultConfig = this.Repository.GetDefaultConfig();
            if (deserializedDefaultConfig != null)
            {
                defaultConfig = deserializedDefaultConfig.Item;
            }
            if (!string.IsNullOrWhiteSpace(activateConfiguration))
            {
                try
                {
                    var config = configs.First(x => x.ConfigurationName == activateConfiguration);
                    if (config != null)
                    {
                        defaultConfig = config;
                    }
                }
                catch { }
            }

            // A changed selection raises SelectionChanged, which runs RefreshControls; the final
            // RefreshControls call also covers an unchanged or empty selection.
            if (defaultConfig != null)
            {
                this.CbConfigs.SelectedItem = defaultConfig;
            }

            // With a single configuration, that entry is selected even when neither the default
            // nor activateConfiguration matched.
            if (this.CbConfigs.Items != null && this.CbConfigs.Items.Count == 1)
            {
                this.CbConfigs.SelectedIndex = 0;
            }

            RefreshControls();
        }





        /// <summary>
        /// Returns the same sorted list that is bound, so callers search the exact objects shown in
        /// the combo.
        /// </summary>
        List<T> BindConfigurations()
        {
            var configsFromDirectory = this.Repository.GetConfigBaseInfo(false);
            configsFromDirectory = configsFromDirectory.OrderBy(x => x.ConfigurationName).ToList();
            AfterReadFromDirectory(configsFromDirectory);
            CbConfigs.ItemsSource = configsFromDirectory;
            CbConfigs.DisplayMemberPath = "ConfigurationName";
            return configsFromDirectory;
        }

        /// <summary>
        /// Hook for derived managers, called after sorting and before binding, so changes made to
        /// the list or its items appear in the combo.
        /// </summary>
        public virtual void AfterReadFromDirectory(List<T> configs)
        {

        }

        /// <summary>
        /// Re-reads the repository, rebinds, and selects DefaultConfigName when it exists,
        /// otherwise the first entry. The outer catch swallows any failure, including one from
        /// RefreshControls.
        /// </summary>
        public void Reload()
        {
            try
            {
                this.Repository.ReLoad();

                var configsFromDirectory = BindConfigurations();

                try
                {




                    if (!string.IsNullOrWhiteSpace(this.DefaultConfigName))
                    {
                        var findedConfig = configsFromDirectory.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (findedConfig != null)
                        {
                            this.CbConfigs.SelectedItem = findedConfig;
                        }
                        else
                        {
                            if (CbConfigs.Items.Count > 0)
                            {
                                this.CbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch { }



                // Falls back to the first entry when DefaultConfigName was blank or the lookup
                // threw and nothing ended up selected.
                if (CbConfigs.Items != null && this.CbConfigs.SelectedIndex < 0)
                {
                    CbConfigs.SelectedIndex = 0;
                }

                RefreshControls();
            }
            catch
            {

            }



        }



        #region методы

        /// <summary>
        /// Button rules: a predefined config loses Delete, and also Rename unless
        /// AllowRenameOfPredefinedConfigs is set. An invalid config loses both Save buttons. With
        /// no selection, Delete, Rename, both Save buttons and the rename menu item are all off.
        /// When nothing is selected, the binder receives a new T from GetCurentConfig.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                var configBase = GetCurentConfig();

                _bindConfigToViewImplementation.BindCurrentConfig(configBase, GLOBAL_STATE.GetCurrentStructuralMaterialType(), CT);

                // If the selected item is not a T, this cast throws and the catch skips every
                // button update.
                var selectedConfig = (T)CbConfigs.SelectedItem;
                if (selectedConfig != null && selectedConfig.IsPedefinedConfig)
                {
                    Window.DeleteMenuItem.IsEnabled = false;
                    Window.btDelete.IsEnabled = false;
                    if (AllowRenameOfPredefinedConfigs == false)
                    {
                        Window.btRename.IsEnabled = false;
                    }
                }
                else
                {
                    Window.DeleteMenuItem.IsEnabled = true;
                    Window.btDelete.IsEnabled = true;
                    Window.btRename.IsEnabled = true;
                }
                if (selectedConfig != null)
                {
                    if (selectedConfig.IsValid)
                    {
                        Window.btSaveA.IsEnabled = true;
                        Window.btSave.IsEnabled = true;
                    }
                    else
                    {
                        Window.btSaveA.IsEnabled = false;
                        Window.btSave.IsEnabled = false;
                    }
                }


                if (selectedConfig == null)
                {
                    Window.DeleteMenuItem.IsEnabled = false;
                    Window.btDelete.IsEnabled = false;
                    Window.btRename.IsEnabled = false;
                    Window.RenameMenuItem.IsEnabled = false;
                    Window.btSave.IsEnabled = false;
                    Window.btSaveA.IsEnabled = false;
                }
            }
            catch { }
        }


        /// <summary>
        /// Never returns null: an empty or failed selection yields a new default-constructed T that
        /// is not part of the repository list.
        /// </summary>
        public T GetCurentConfig()
        {
            try
            {
                var item = (T)CbConfigs.SelectedItem;
                if (item != null)
                {
                    return item;
                }
            }
            catch
            {

            }
            return new T();



        }
        #endregion



        #region Window events


        /// <summary>
        /// With nothing selected, a new T is used as the source, so Save As can create a
        /// configuration from defaults.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string returned = null;
                var frameInfoOpeningConfigCurrent = (T)CbConfigs.SelectedItem;
                if (frameInfoOpeningConfigCurrent == null)
                {
                    frameInfoOpeningConfigCurrent = new T();
                }
                if (frameInfoOpeningConfigCurrent != null)
                {
                    Window.WPF.PersistDefaultSettingsOpening(Doc, true);
                    CommonControls.UI.GetValueViews.GetValue getGridStepValue = new CommonControls.UI.GetValueViews.GetValue(false);
                    getGridStepValue.Title = Window.SaveAsMenuItem.Content.ToString();
                    getGridStepValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                    // Suggests the current name plus " 2"; nothing is saved unless the entered
                    // name passes FileNameUtils.IsFileNameValid.
                    getGridStepValue.tbValue.Text = frameInfoOpeningConfigCurrent.ConfigurationName + " 2";
                    getGridStepValue.Owner = this.Window;
                    getGridStepValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (getGridStepValue.ShowDialog() == true)
                    {


                        returned = getGridStepValue.tbValue.Text;
                        if (FileNameUtils.IsFileNameValid(returned, true))
                        {
                            // Two-step save: the object returned by the first Persist gets the
                            // typed name, a fresh GUID and IsPedefinedConfig set to false, and is
                            // then persisted again. As a result the copy has a different GUID from
                            // its source and is not marked predefined.
                            var modifiedConfig = frameInfoOpeningConfigCurrent.Persist(confData, returned, true);
                            if (modifiedConfig != null)
                            {
                                modifiedConfig.ConfigurationName = returned;
                                modifiedConfig.GUID = Guid.NewGuid().ToString();
                                modifiedConfig.IsPedefinedConfig = false;
                                modifiedConfig.Persist(confData, "", false);
                            }



                            // Set even when Persist returned null; Reload then selects this name
                            // if it exists, otherwise the first entry.
                            DefaultConfigName = returned;
                            Reload();
                        }

                    }
                }


            }
            catch
            {
            }
        }


        /// <summary>
        /// Deletes only after a Yes in the confirmation box. Reload then reselects
        /// DefaultConfigName if it still exists, otherwise the first entry.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = (T)CbConfigs.SelectedItem;
                if (config != null && MessageBox.Show(
                string.Format(TranslationUtils.GetString("messageAreYouSureYouWantToDeleteFile"), config.ConfigurationName),
                Localization.GetString("buttonDelete"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    DeleteFile(config.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }

        /// <summary>
        /// Rename persists the profile under the new name and then deletes the old file. If Persist
        /// fails, the old file is kept and the profile keeps its old name.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var config = (T)CbConfigs.SelectedItem;
            if (config != null)
            {

                string returned = null;

                Window.WPF.PersistDefaultSettingsOpening(Doc, true);
                CommonControls.UI.GetValueViews.GetValue getGridStepValue = new CommonControls.UI.GetValueViews.GetValue(false);
                getGridStepValue.Title = Window.RenameMenuItem.Content.ToString();
                getGridStepValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                getGridStepValue.tbValue.Text = config.ConfigurationName + " 2";
                getGridStepValue.Owner = this.Window;
                getGridStepValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Passes every other configuration's name to the dialog as reserved; the current
                // name is left out of that list.
                getGridStepValue.ReservedNames = this.Repository.Configurations?.Select(x => x.Item.ConfigurationName).Where(x => x != config.ConfigurationName).ToList();
                if (getGridStepValue.ShowDialog() == true)
                {


                    returned = getGridStepValue.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(returned, true))
                    {
                        var oldName = config.ConfigurationName;
                        config.ConfigurationName = returned;
                        if (config.Persist(confData,"", false) == null)
                        {
                            config.ConfigurationName = oldName;
                            return;
                        }
                        // DeleteFile is skipped when the old and new names are equal ignoring case
                        // (for example "Wall" to "WALL"), so only a real name change removes the
                        // old entry.
                        if (!string.Equals(oldName, returned, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }
                        DefaultConfigName = returned;
                        Reload();
                    }

                }
            }
        }

        /// <summary>
        /// Virtual so that derived managers can change what Save writes. SaveAndSetDefaultConfig
        /// calls it with null arguments, so overrides must not rely on sender or e.
        /// </summary>
        public virtual void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = (T)CbConfigs.SelectedItem;
                if (config != null)
                {
                    Window.WPF.PersistDefaultSettingsOpening(Doc, true);
                    config.Persist(confData, "", false);
                }
            }
            catch { }
        }


        /// <summary>
        /// Every selection change runs RefreshControls, including selections made in code by
        /// Initalize and Reload.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                var configBase = GetCurentConfig();
                RefreshControls();
            }
            catch { }
        }

        /// <summary>
        /// Stores the current config's name as the repository default; with nothing selected, that
        /// is the name of a new T.
        /// </summary>
        protected virtual void PersistDefault()
        {
            try
            {
                this.Repository.DefaultConfigInfo.ConfigurationName = this.GetCurentConfig().ConfigurationName;


                this.Repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

        /// <summary>
        /// btSave_Click catches its own errors, so PersistDefault still runs and records the
        /// selection as default even when saving fails.
        /// </summary>
        public void SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch { }
        }

        #endregion
    }


}
