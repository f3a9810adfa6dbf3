/*
 * Drives the details-configuration part of the main window. It loads the saved detail
 * configurations from a repository, shows the selected one on the form and records it as last
 * used, and saves through the base class's button handling. On construction it hands its
 * RefreshControls back to the caller through a ref delegate, hooks the combo box and binds the
 * first selection. A change to the "update details with frame update" setting is applied to all
 * loaded configurations at once and held in two fields until btSave_Click writes every
 * configuration to disk.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class DetailsMultiConfigController :
        MultiConfigControllerBaseWithButtons<FrameDetailsConfiguration>, IMultiConfigController
    {

        #region fields

        /// <summary>
        /// Set once UpdateDetailsWithFrameUpdateChanged has run. Nothing in this class clears it,
        /// so from then on each save re-persists all configurations.
        /// </summary>
        private bool _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChanged;
        
        /// <summary>
        /// The value that the pending setting change applies to every configuration.
        /// </summary>
        private bool _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChangedValue;   

        public string ActiveConfigName { get; set; }

        private readonly GenericRepository<FrameDetailsConfiguration> _repository;

        private readonly MainWindow _form;
        
        private readonly FrameCongihurationMissingTypesValidator _typesValidator;

        #endregion

        #region constructors

        /// <summary>
        /// DefaultConfig is taken from getLastUsedConfigurationName before the first
        /// RefreshControls call. The first selection is then bound by calling
        /// ComboBox_SelectionChanged directly, and that call is skipped when the form was closed by
        /// the missing-types report.
        /// </summary>
        public DetailsMultiConfigController(MainWindow form, 
            GenericRepository<FrameDetailsConfiguration> repo,
            Func<string> getLastUsedConfigurationName, 
            Autodesk.Revit.DB.Document doc, 
            ComboBox cb, 
            Button save, 
            Button saveAs, 
            Button rename, 
            Button delete,
            BeamTypesCahce beamCache,
            BeamTypesCahce globalDetails,
            ref Action<ConfigurationType, StructuralMaterialType> refreshControls)
            : base(form, repo, cb, save, saveAs, rename, delete, beamCache, globalDetails, doc)
        {
            _repository = repo;
            _form = form;
            // Gives the caller a delegate to this controller's RefreshControls through the ref
            // parameter, so the caller can trigger a refresh later.
            refreshControls = RefreshControls;
            _typesValidator = new FrameCongihurationMissingTypesValidator(_form, doc, null);
            _comboBoxSavedConfiguration.SelectionChanged +=
                ComboBox_SelectionChanged;
            DefaultConfig = getLastUsedConfigurationName();
            RefreshControls(ConfigurationType.NONE, StructuralMaterialType.Undefined);
            if (form.FromWasClosedByMissingTypesReport)
                return;
            ComboBox_SelectionChanged(null, null);
        }
        #endregion

        #region non-public methods
        /// <summary>
        /// Rebuilds Configs from the repository entries and sets each one's IsValid from
        /// IsAllTypesValid against globalDetails. Entries whose Item is null, or that throw, are
        /// skipped one at a time, so a single bad entry does not empty the list. The result is
        /// sorted by ConfigurationName.
        /// </summary>
        protected override void GetSavedConfigurations()
        {
            try
            {
                Configs = new List<FrameDetailsConfiguration>();
                foreach (DeserializedObjectFromFile<FrameDetailsConfiguration> item in _repository.Configurations)
                {
                    try
                    {
                        var configItem = item.Item;
                        if (configItem != null)
                        {
                            configItem.IsValid = configItem.IsAllTypesValid(globalDetails);
                            Configs.Add(configItem);
                        }
                        
                    }
                    catch { }
                }
                Configs = Configs.OrderBy(x => x.ConfigurationName).ToList();
                GC.Collect();
            }
            catch { }
        }

        #endregion

        #region control event handlers

        /// <summary>
        /// Runs on user selection and once from the constructor with null arguments. It binds the
        /// selected configuration to the form as a wood configuration, refreshes the controls and
        /// reports the configuration to the missing-types validator. It then stores the name as
        /// last used unless it is a modify-instance configuration. Any exception is swallowed.
        /// </summary>
        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                FrameDetailsConfiguration currentConfig = GetCurrentlySelectedConfiguration();
                _form.BindCurrentConfig(currentConfig, StructuralMaterialType.Wood, ConfigurationType.Wood);
                SetConfigurationControls();
                _typesValidator.DetailsConfigurationChanged(currentConfig);
                
                if(!currentConfig.IsModifyInstanceConfiguration)
                    FrameDetailsConfigurationRepository.SetLastUsedConfigurationName(currentConfig.ConfigurationName);
            }
            catch { }
        }

        #endregion


        #region property-changed event handlers

        /// <summary>
        /// Changes only the in-memory items; the files on disk change when btSave_Click persists
        /// them.
        /// </summary>
        public void UpdateDetailsWithFrameUpdateChanged(bool value)
        {
            _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChanged = true;
            _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChangedValue = value;
            try
            {
                foreach (DeserializedObjectFromFile<FrameDetailsConfiguration> item in _repository.Configurations)
                {
                    item.Item.UpdateDetailsWithFrameUpdate = _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChangedValue;
                }
            }
            catch { }
        }
        #endregion


        #region button handlers
        /// <summary>
        /// The base save runs first. Then, if the shared setting was changed, every repository item
        /// gets the value again and is persisted. Failures from either step are gathered into
        /// saveFailed, so the user sees one message instead of one per configuration.
        /// </summary>
        public override void btSave_Click(object sender, RoutedEventArgs e)
        {
            bool saveFailed = false;
            try
            {
                try
                {
                    base.btSave_Click(sender, e);
                }
                catch { saveFailed = true; }
                if (_updateDetailsWithFrameUpdate_SettingForAllConfigurationsChanged)
                {
                    foreach (DeserializedObjectFromFile<FrameDetailsConfiguration> item in _repository.Configurations)
                    {
                        try
                        {
                            item.Item.UpdateDetailsWithFrameUpdate = _updateDetailsWithFrameUpdate_SettingForAllConfigurationsChangedValue;
                            item.Item.Persist("");
                        }
                        catch { saveFailed = true; }
                    }
                }
            }
            catch { saveFailed = true; }
            if (saveFailed)
                MessageBox.Show("Some configurations could not be saved.");
        }
        #endregion
    }
}
