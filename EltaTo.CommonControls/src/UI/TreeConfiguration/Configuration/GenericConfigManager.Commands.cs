#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ac.Mui;
using EltaTo.CommonControls.UI.DialogService;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Configuration;
using EltaTo.Utilities.SerializationUtils;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public partial class GenericConfigManager<T, Y>
    {
        /// <summary>
        /// Called when the repository holds no configuration; a subclass may create one here.
        /// </summary>
        protected virtual void OnNoConfigurationsFound(List<T> configsFromRepository)
        {
        }

        /// <summary>
        /// One view model per configuration (by GUID), built on first use and kept, so edits
        /// survive switching between configurations.
        /// </summary>
        public Y GetCurentConfigVM()
        {
            var config = GetCurentConfig();
            var key = config.GUID ?? config.ConfigurationName ?? string.Empty;
            if (!_configurationVm.TryGetValue(key, out var vm))
            {
                vm = _constructTreeWindowVmCallback(config);
                _configurationVm[key] = vm;
            }

            return vm;
        }

        /// <summary>
        /// Records the current configuration as the default of the folder.
        /// </summary>
        protected virtual void PersistDefault()
        {
            _defaultConfigName = GetCurentConfig().ConfigurationName;
            _repository.DefaultConfigInfo.ConfigurationName = _defaultConfigName;
            _repository.DefaultConfigInfo.Persist(_pathToConfigs);
        }

        /// <summary>
        /// Saves a copy of the current configuration under a new name and GUID and selects it.
        /// </summary>
        public virtual void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var current = GetCurentConfig();
                var name = GetName(Localization.GetString("buttonSaveAs", "Save As"), current.ConfigurationName, null);
                if (string.IsNullOrWhiteSpace(name) || CheckFileExists(name))
                    return;

                BeforeConfigurationSave(current);
                var copy = current.CloneObjectByXml();
                copy.ConfigurationName = name;
                copy.GUID = Guid.NewGuid().ToString();
                copy.IsPedefinedConfig = false;
                copy.Persist(name);

                _defaultConfigName = name;
                Reload();
                OnConfigurationDuplicated(new ConfigurationDuplicatedEventArgs(copy.GUID));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Renames the current configuration: its file is written under the new name and the old
        /// file is deleted; a failed save keeps the old name and file.
        /// </summary>
        public virtual void btRename_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var current = GetCurentConfig();
                var oldName = current.ConfigurationName;
                var name = GetName(Localization.GetString("buttonRename", "Rename"), oldName, oldName);
                if (string.IsNullOrWhiteSpace(name) || name == oldName || CheckFileExists(name))
                    return;

                current.ConfigurationName = name;
                if (!current.Persist(name))
                {
                    current.ConfigurationName = oldName;
                    return;
                }
                DeleteFile(oldName);

                var wasDefault = _defaultConfigName == oldName;
                _defaultConfigName = name;
                if (wasDefault)
                    PersistDefault();
                Reload();
                OnConfigurationRenamed(new ConfigurationRenamedEventArgs(name, current.GUID));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Deletes the current configuration's file after confirmation; a predefined
        /// configuration is never deleted.
        /// </summary>
        public virtual void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var current = GetCurentConfig();
                if (current.IsPedefinedConfig)
                    return;

                var result = MessageBoxService.ShowYesNo(
                    string.Format(Localization.GetString("messageAreYouSureYouWantToDeleteFile"), current.ConfigurationName),
                    Localization.GetString("buttonDelete", "Delete"),
                    MessageDialogResult.No,
                    MessageDialogIcon.Question);
                if (result != MessageDialogResult.Yes)
                    return;

                DeleteFile(current.ConfigurationName);
                _configurationVm.Remove(current.GUID ?? current.ConfigurationName ?? string.Empty);
                if (_defaultConfigName == current.ConfigurationName)
                    _defaultConfigName = string.Empty;
                Reload();
                OnConfigurationDeleted(new ConfigurationDeletedEventArgs(current.GUID));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Creates a new, empty configuration under the entered name and selects it.
        /// </summary>
        public virtual void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var name = GetName(Localization.GetString("labelCreateNew", "Create New"),
                    Localization.GetString("globalCaptionNewName", "New Name"), null);
                if (string.IsNullOrWhiteSpace(name) || CheckFileExists(name))
                    return;

                var item = new T
                {
                    ConfigurationName = name,
                    GUID = Guid.NewGuid().ToString()
                };
                item.Persist(name);

                _defaultConfigName = name;
                Reload();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Asks for a configuration name; null on cancel. With reserved names set, the names of
        /// the other configurations cannot be entered.
        /// </summary>
        private string GetName(string caption, string currentValue, string renamedName)
        {
            var getValue = new GetValue(true);
            getValue.CheckIsValidFileName = true;
            getValue.Title = caption;
            getValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
            getValue.tbValue.Text = currentValue;
            if (_getValueWindowReservedNames)
            {
                getValue.ReservedNames = _repository.GetConfigBaseInfo(false)
                    .Select(x => x.ConfigurationName)
                    .Where(x => x != renamedName)
                    .ToList();
            }

            getValue.Owner = _form;
            getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var dialogResult = getValue.ShowDialog();
            return dialogResult == true ? getValue.tbValue.Text : null;
        }
    }
}
