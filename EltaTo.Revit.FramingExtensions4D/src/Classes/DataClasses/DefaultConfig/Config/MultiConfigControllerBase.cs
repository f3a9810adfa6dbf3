/*
 * Holds the saved-configuration combo box, its four action buttons, the Revit document and two
 * beam caches for a configuration picker over configurations of type T. SetConfigurationControls
 * enables or disables the buttons from the number of list items and from the selected
 * configuration. GetCurrentlySelectedConfiguration reads that selection back as T. The fields are
 * protected, so subclasses fill Configs and bind it to the combo box before the button state is
 * worked out.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// Generic base for configuration pickers; T must be a reference type with a parameterless
    /// constructor that supports XML persistence.
    /// </summary>
    public class MultiConfigControllerBase<T>
        where T : class, IXmlConfigurationBase, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// List shown in the combo box; this class never fills it, subclasses do.
        /// </summary>
        protected List<T> Configs;
        protected ComboBox _comboBoxSavedConfiguration;
        protected Button _buttonSaveAs;
        protected Button _buttonSave;
        protected Button _buttonRename;
        protected Button _buttonDelete;
        protected BeamTypesCahce beamCache;
        protected BeamTypesCahce globalDetails;
        protected Document _doc;
        /// <summary>
        /// Name of the configuration a subclass should select after the list is rebuilt.
        /// </summary>
        private string _defaultConfig;

        public string DefaultConfig
        {
            get { return _defaultConfig; }
            set { _defaultConfig = value; }
        }

        /// <summary>
        /// Configuration type used as a filter by subclasses when loading configurations.
        /// </summary>
        public ConfigurationType filterByConfigurationType;
        protected StructuralMaterialType _filterByMateral;

        public MultiConfigControllerBase()
        {
        }

        public MultiConfigControllerBase(ComboBox comboBoxSavedConfiguration, Button buttonSaveAs,
            Button buttonSave, Button buttonRename, Button buttonDelete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Autodesk.Revit.DB.Document doc)
        {
            _comboBoxSavedConfiguration = comboBoxSavedConfiguration;
            _buttonSaveAs = buttonSaveAs;
            _buttonSave = buttonSave;
            _buttonRename = buttonRename;
            _buttonDelete = buttonDelete;
            this.beamCache = beamCache;
            this.globalDetails = globalDetails;
            _doc = doc;
        }

        /// <summary>
        /// The rules run in order, so a later rule overrides an earlier one: first by item count,
        /// then by the selected item. Any exception is swallowed and leaves the buttons in whatever
        /// state they reached.
        /// </summary>
        public void SetConfigurationControls()
        {
            try
            {
                //If No Predefined, and no user saved configurations, block delete button
                if ((_comboBoxSavedConfiguration.Items != null && _comboBoxSavedConfiguration.Items.Count > 1))
                {
                    _buttonDelete.IsEnabled = true;
                    _buttonRename.IsEnabled = true;
                    _buttonSave.IsEnabled = true;
                    _buttonSaveAs.IsEnabled = true;
                }
                else if (_comboBoxSavedConfiguration.Items != null && _comboBoxSavedConfiguration.Items.Count == 1)
                {
                    _buttonDelete.IsEnabled = false;
                    _buttonRename.IsEnabled = true;
                    _buttonSave.IsEnabled = true;
                    _buttonSaveAs.IsEnabled = true;
                }

                //If predefined forbid to delete
                //if no user configuration, forbid to delete

                try
                {
                    // A selection that is not a T gives null, and then the count-based state
                    // stands.
                    T t = _comboBoxSavedConfiguration.SelectedItem as T;
                    if (t != null)
                    {
                        if (t.IsPedefinedConfig)
                        {
                            _buttonDelete.IsEnabled = false;
                            _buttonSaveAs.IsEnabled = true;
                            _buttonSave.IsEnabled = true;
                        }
                        else
                            if (t.ConfigurationName == "Select Configuration")
                        {
                            _buttonDelete.IsEnabled = false;
                            _buttonRename.IsEnabled = false;
                        }

                        //allow the save button to be enabled only if it is valid
                        if (!t.IsValid)
                        {
                            _buttonSave.IsEnabled = false;
                        }
                    }
                }
                catch
                { }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns null when no combo box was supplied, when nothing is selected or when the
        /// selection is not a T.
        /// </summary>
        public T GetCurrentlySelectedConfiguration()
        {
            if (_comboBoxSavedConfiguration != null)
            {
                return _comboBoxSavedConfiguration.SelectedItem as T;
            }
            return null;
        }
    }
}
