/*
 * Extends the configuration picker by wiring the Save, Save As, Rename, Delete and OK buttons to a
 * GenericRepository of T, which reads and writes one XML file per configuration. Each handler
 * reads the combo box selection and, where needed, pulls the window's edits into the configuration
 * through UpdateRuleParameters. It then writes files and calls Reload. Reload reloads the
 * repository and calls RefreshControls. RefreshControls runs SetSavedConfiguration, which rebuilds
 * the list and picks the item named by DefaultConfig, and then resets the button states. Most
 * steps swallow exceptions, so a failure leaves the UI as it was, with no message.
 */
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB.Structure;
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class MultiConfigControllerBaseWithButtons<T> : MultiConfigControllerBase<T>
     where T : class, IXmlConfigurationBase, IXmlConfigurationWithPersistance<T>, new()
    {
        protected MainWindow _mainWindow;
        private GenericRepository<T> _repository;
        protected bool AllowRenameOfPredefinedConfigs = true;

        /// <summary>
        /// Takes Save before Save As, while the base constructor takes them the other way round;
        /// the call maps each one to its matching field.
        /// </summary>
        public MultiConfigControllerBaseWithButtons(MainWindow form, GenericRepository<T> repo, ComboBox comboBoxSavedConfiguration,
            Button buttonSave, Button buttonSaveAs, Button buttonRename, Button buttonDelete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Autodesk.Revit.DB.Document doc)
            : base(comboBoxSavedConfiguration, buttonSaveAs, buttonSave, buttonRename, buttonDelete, beamCache, globalDetails, doc)
        {
            _mainWindow = form;
            _repository = repo;

            // With this repository kind, OK only copies the window's values through
            // UpdateRuleParameters and closes the dialog with a true result, writing no file. For
            // any other repository, OK saves the selected configuration and does not close the
            // window here.
            if (repo is FrameDetailsConfigurationRepositoryModifyInstance)
            {
                _mainWindow.buttonOk.Click += (s, e) =>
                {
                    UpdateRuleParameters();
                    form.DialogResult = true;
                    form.Close();
                };
            }
            else
            {
                _mainWindow.buttonOk.Click += btSave_Click;
            }
            buttonSave.Click += btSave_Click;
            buttonSaveAs.Click += btSaveAsA_Click;
            buttonRename.Click += btRename_Click;
            buttonDelete.Click += btDelete_Click;
        }

        /// <summary>
        /// NONE and Undefined mean "keep the previous filter", so a call from Reload keeps the
        /// filters chosen in an earlier call.
        /// </summary>
        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined)
        {
            try
            {
                // Set the new filter if its gonna filter something
                // just in case that the user choosed another filter on the last instance history

                if (ct != ConfigurationType.NONE)
                    filterByConfigurationType = ct;
                if (mt != StructuralMaterialType.Undefined)
                    _filterByMateral = mt;


                SetSavedConfiguration();

                SetConfigurationControls();
            }
            catch
            { }
        }

        protected void SetSavedConfiguration()
        {
            try
            {
                var cb = _comboBoxSavedConfiguration;
                // Clearing ItemsSource first makes the combo box rebind even when the subclass
                // leaves the same list instance in Configs.
                cb.ItemsSource = null;

                GetSavedConfigurations();
                if (Configs != null)
                {
                    cb.ItemsSource = Configs;
                    cb.DisplayMemberPath = "ConfigurationName";

                    T defaultConfiguration = null;
                    // The default is used only when its name matches DefaultConfig exactly and
                    // IsValid is true. Otherwise the first item not named with the localized
                    // "please select" caption is used, and index 0 if every item has that name.
                    if (!string.IsNullOrWhiteSpace(DefaultConfig))
                    {
                        defaultConfiguration = Configs.Find(x => x.ConfigurationName == DefaultConfig);
                    }

                    if (defaultConfiguration != null && defaultConfiguration.IsValid)
                    {
                        try
                        {
                            cb.SelectedItem = defaultConfiguration;
                        }
                        catch
                        {
                            var c = Configs.FirstOrDefault(x => x.ConfigurationName != Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                            if (c != null)
                            {
                                cb.SelectedItem = c;
                            }
                        }
                    }
                    else
                    {
                        var c = Configs.FirstOrDefault(x => x.ConfigurationName != Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                        if (c != null)
                        {
                            cb.SelectedItem = c;
                        }
                        else
                        {
                            cb.SelectedIndex = 0;
                        }
                    }

                    // Falls back to the first item if no assignment above produced a selection.
                    if (cb.SelectedIndex < 0)
                        cb.SelectedIndex = 0;
                    //set selected config
                    try
                    {
                        var currentlySelectedConfigFor4D = GetCurrentlySelectedConfiguration();
                        if (currentlySelectedConfigFor4D != null)
                        {
                            // A predefined selection sets the global lock flag, and a user
                            // configuration clears it.
                            GLOBAL_STATE.IS_LOCKED_CONFIG = currentlySelectedConfigFor4D.IsPedefinedConfig;
                        }
                    }
                    catch { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Hook for subclasses to fill Configs; with this empty body Configs stays as it was, and
        /// while it is null the combo box stays empty.
        /// </summary>
        protected virtual void GetSavedConfigurations()
        {
        }

        /// <summary>
        /// Saves a copy of the selected configuration under a name from the dialog, then selects
        /// the copy. Names that FileNameUtils rejects are ignored without a message.
        /// </summary>
        public void btSaveAsA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                T t = GetCurrentlySelectedConfiguration();
                if (t != null)
                {
                    GetValue dlg = new GetValue(false);
                    dlg.Title = _mainWindow.SaveAsMenuItem.Content.ToString();
                    dlg.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    dlg.tbValue.Text = t.ConfigurationName;
                    dlg.Owner = _mainWindow;
                    dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    if (dlg.ShowDialog() == true)
                    {
                        string configName = dlg.tbValue.Text;
                        if (FileNameUtils.IsFileNameValid(configName))
                        {
                            UpdateRuleParameters();
                            // The current values are written under the new name, and the copy is
                            // read back from disk. It gets its own GUID and a cleared predefined
                            // flag and is written again, so a copy of a predefined configuration
                            // becomes a user configuration.
                            t.Persist(configName);
                            T tNew = _repository.GetConfigurationFromDisk(configName);
                            if (tNew != null)
                            {
                                tNew.ConfigurationName = configName;
                                tNew.GUID = Guid.NewGuid().ToString();
                                tNew.IsPedefinedConfig = false;//SAVING as a new configuration new predefined will always be false
                                tNew.Persist();
                            }

                            // Setting DefaultConfig before Reload makes SetSavedConfiguration
                            // select the new copy.
                            DefaultConfig = configName;
                            Reload();
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Removes the selected configuration's XML file and rebuilds the list.
        /// SetConfigurationControls is what keeps Delete disabled for predefined items and for a
        /// single-item list.
        /// </summary>
        public void btDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                T t = GetCurrentlySelectedConfiguration();
                if (t != null)
                {
                    DeleteFile(t.ConfigurationName);
                    Reload();
                }
            }
            catch
            { }
        }

        private void btRename_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            T t = GetCurrentlySelectedConfiguration();
            if (t != null)
            {
                GetValue dlg = new GetValue(false);
                dlg.Title = _mainWindow.RenameMenuItem.Content.ToString();
                dlg.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                dlg.tbValue.Text = t.ConfigurationName;
                dlg.Owner = _mainWindow;
                dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // Names of all other configurations are passed to the dialog as reserved, and the
                // current name stays allowed.
                dlg.ReservedNames = _repository.Configurations?.Select(x => x.Item.ConfigurationName).Where(x => x != t.ConfigurationName).ToList();
                if (dlg.ShowDialog() == true)
                {
                    string configName = dlg.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(configName))
                    {
                        // The new file is written before the old one is deleted. If Persist
                        // fails, the old file is kept and the configuration keeps its name. If the
                        // name is unchanged, the file is simply rewritten.
                        var oldName = t.ConfigurationName;
                        t.ConfigurationName = configName;
                        if (!t.Persist())
                        {
                            t.ConfigurationName = oldName;
                            return;
                        }
                        // An ordinal, case-insensitive compare, so a change only in letter case,
                        // such as "Wall" to "WALL", keeps the file that Persist has just rewritten
                        // and deletes nothing.
                        if (!string.Equals(oldName, configName, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }

                        DefaultConfig = configName;
                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the window's edits into the configuration before writing it under its current
        /// name. This handler is also attached to OK for most repositories.
        /// </summary>
        public virtual void btSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                T t = GetCurrentlySelectedConfiguration();
                if (t != null)
                {
                    UpdateRuleParameters();
                    t.Persist();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Pushes the window's edited values through the WPF control's UpdateDetails for this
        /// document. Errors are ignored, and the save goes on with the values already held.
        /// </summary>
        private void UpdateRuleParameters()
        {
            try
            {
                _mainWindow.WPF.UpdateDetails(_doc);
            }
            catch
            { }
        }

        /// <summary>
        /// The path is the repository folder plus the name plus ".xml". For example, "Default" in
        /// folder C becomes C\Default.xml. The name must not already end in ".xml".
        /// </summary>
        public void DeleteFile(string fileName)
        {
            try
            {
                ApplicationData.DeleteFileByFullPath(Path.Combine(_repository.GetPath(), fileName) + ".xml");
            }
            catch
            { }
        }

        /// <summary>
        /// The repository is reloaded first so that the list rebuilt by RefreshControls reflects
        /// the files just written or deleted.
        /// </summary>
        protected virtual void Reload()
        {
            _repository.ReLoad();
            RefreshControls(ConfigurationType.NONE);
        }
    }
}
