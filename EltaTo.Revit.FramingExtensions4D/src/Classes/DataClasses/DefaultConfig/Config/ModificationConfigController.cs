/*
 * Sets up the main window for modifying an existing frame instead of choosing among saved
 * configurations. The constructor reads the frame's configuration type and name, hides the
 * material and save controls, and shows the type as a read-only value. It locks the configuration
 * list to that single name and replaces the extra-options menu with one item that saves the
 * current framing. RefreshControls and SetConfigurationControls have empty bodies here.
 */
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Wpf.Styles.CustomTemplates.Menus;
using System;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class ModificationConfigController : IMultiConfigController
    {
        private MainWindow _window;
        private ConfigurationType _configType;
        private string _configName;

        public ModificationConfigController(MainWindow window, TotalFrame frame)
        {
            _window = window;
            _configType = frame.GetConfigurationType();
            FrameConfigurationInfo frameConfigurationInfo = frame.DefaultFrameInfo as FrameConfigurationInfo;
            // A frame whose DefaultFrameInfo is not a FrameConfigurationInfo, or has no name,
            // shows an empty name.
            _configName = frameConfigurationInfo?.ConfigurationName ?? "";
            window.cbMaterialType.Visibility = Visibility.Collapsed;
            window.labelMaterialType.Visibility = Visibility.Collapsed;
            window.btSave.Visibility = Visibility.Collapsed;
            SetConfigurationType();
            SetConfigurations();
            SetMenuOptions();
        }

        public string ActiveConfigName { get; set; }
        public string DefaultConfig { get; set; }

        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined)
        {
        }
        public void SetConfigurationControls()
        {
        }

        /// <summary>
        /// Lists every ConfigurationType, keyed by enum name with a localized caption. It selects
        /// the frame's type by setting ValueString to the same enum name, so the value matches a
        /// key, and ReadOnly stops the user from changing it.
        /// </summary>
        private void SetConfigurationType()
        {
            RuleParameterExtended ruleParameter = new RuleParameterExtended
            {
                Name = "ruleConfigurationType",
                Caption = "Configuration Type",
                ReadOnly = true
            };
            foreach (ConfigurationType configurationType in Enum.GetValues(typeof(ConfigurationType)))
            {
                ruleParameter.AddKeyValue(Enum.GetName(typeof(ConfigurationType), configurationType),
                  new LocalizedEnum(typeof(ConfigurationType)).GetMultilanguageString(configurationType),
                    configurationType.ToString());
            }
            ruleParameter.ValueString = Enum.GetName(typeof(ConfigurationType), _configType);
            ruleParameter.SetDataType(typeof(string));

            _window.cbConfigType.DataContext = ruleParameter;
        }

        /// <summary>
        /// One entry, preselected and disabled, so the combo box shows the frame's configuration
        /// without allowing a switch.
        /// </summary>
        private void SetConfigurations()
        {
            _window.cbConfigs.Items.Add(_configName);
            _window.cbConfigs.SelectedIndex = 0;
            _window.cbConfigs.IsEnabled = false;
        }

        private void SetMenuOptions()
        {
            // Cleared first so the menu holds only the entry added below.
            _window.MoreOptionsMenuMain.Items.Clear();
            var saveFramingAsConfigLocalized = new MoreOptionsMenuItem
            {
                Content = Ac.Mui.Localization.GetString("cSaveFramingAsConfiguration", "Save Configuration w/o Openings")
            };
            // UpdateModel runs with the project document before Convert reads wpfObject.Frame, so
            // the frame being converted is the one after that update.
            saveFramingAsConfigLocalized.Click += (sender, args) =>
            {
                var wpfObject = _window.WPF;
                wpfObject.UpdateModel(_window.ProjectDocument);
                TotalWallFrameToDefaultFrameInfoUtils.Convert(wpfObject.Frame);
            };
            _window.MoreOptionsMenuMain.Items.Add(saveFramingAsConfigLocalized);
        }
    }
}
