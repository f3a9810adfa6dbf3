/*
 * Opens the tree-based configuration dialog for either sheathing or part configurations, in one of
 * three modes: full editing of the stored list, modification of a single configuration limited by
 * part layer metadata, or modification limited to openings. InitializeConfigurationWindow picks
 * the window id, title key and settings file from the type argument, creates the shower and its
 * config manager, binds the current configuration and sizes the window. Each public method then
 * adds its own controls and event handlers to the form before calling ShowDialog. The full-editing
 * mode also adds a host link panel whose link info follows duplicated, renamed and deleted
 * configurations and is persisted on OK.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using EltaTo.Revit.FramingExtensions4D.Forms.HostLink;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.ElementExtentions;
using EltaTo.Repository.Configuration;
using EltaTo.Wpf.Extensions.Converters;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Holds only static entry points; the event handlers below capture their locals in closures
    /// that live as long as the form that raises them.
    /// </summary>
    public class TMainWindow2PartOrSheathingConfigurationShower
    {
        /// <summary>
        /// Window id, localized title key and window settings file used when T is
        /// SheathingConfigurationVM; InitializeConfigurationWindow selects this trio by type.
        /// </summary>
        private const string SheathingConfigWindowGuid = "885E2319-03C4-4244-A7D1-415637538664";
        private const string SheathingConfigWindowTitleMessageKey = "cSheathingConfigurationForm";
        private const string SheathingConfigWindowSettingsFilename = "SheathingConfigutationWindowSettings.xml";

        /// <summary>
        /// The same trio, used when T is PartConfigurationVM.
        /// </summary>
        private const string PartConfigWindowGuid = "E15FBE58-E4A4-471E-B4D3-7E87CDA0374A";
        private const string PartConfigWindowTitleMessageKey = "globalCaptionPartSettingsForm";
        private const string PartConfigWindowSettingsFilename = "PartConfigutationWindowSettings.xml";

        /// <summary>
        /// Localization key for the caption of the checkbox that ShowFormForModification adds to
        /// the menu area.
        /// </summary>
        private const string HideUnusedTabsLabelKey = "labelHideUnusedTabs";

        /// <summary>
        /// Opens the full editing dialog over the stored configurations of type T for the active
        /// document. Returns null without showing anything when InitializeConfigurationWindow
        /// yields no shower, otherwise the result of ShowDialog.
        /// </summary>
        public static bool? ShowForm<T>(UIApplication uiApp)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower = InitializeConfigurationWindow<T>(uiApp, null, false);

            if (shower == null)
            {
                return null;
            }

            // The host link controls use the shower's config manager, which exists only after
            // initialization, so this call must follow the null check.
            AddHostLinkControls(uiApp.ActiveUIDocument.Document, shower);

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Adds a host link toggle button to the menu area and a host link settings panel as the
        /// only column of the second row. It then subscribes handlers that keep the panel's link
        /// info in step with configuration changes, and that select a configuration when a layer is
        /// picked in the panel. The configuration kind is decided once from T; for any other T both
        /// flags are false and the sync handlers do nothing.
        /// </summary>
        private static void AddHostLinkControls<T>(Autodesk.Revit.DB.Document document, TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower)
            where T :  class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            var isSheathingConfig = typeof(T) == typeof(SheathingConfigurationVM);
            var isPanelingConfig = typeof(T) == typeof(PartConfigurationVM);

            var hostLinkButton = new HostLinkButton();
            // The link info is loaded once from the document and is shared by the panel and every
            // handler below; edits reach storage only through Persist.
            var frameHostTypesConfig = FrameHostTypesMegaConfig.GetAllLinkInfo(document);
            var settingsPanel = new HostLinkSettings(frameHostTypesConfig);
            // Ties the panel's Visibility to the button's IsExpanded through the converter, so
            // expanding the button reveals the panel.
            var visibilityBinding = new Binding(nameof(hostLinkButton.IsExpanded))
            {
                Source = hostLinkButton,
                Converter = new BoolToVisibleOrHidden()
            };
            settingsPanel.SetBinding(UIElement.VisibilityProperty, visibilityBinding);

            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hostLinkButton);

            // The existing column definitions are replaced by one default star column, so the
            // panel spans the full width of the row.
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Clear();
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Add(new ColumnDefinition());
            shower.Form.SecondRowGridPlaceholder.Children.Add(settingsPanel);
            
            // This handler persists the link info only when OK is clicked.
            shower.Form.buttonOk.Click += (sender, args) =>
            {
                frameHostTypesConfig.Persist();
            };

            // In full-editing mode InitializeConfigurationWindow creates a
            // PartOrSheathingConfigurationVmConfigManager, which is what this cast relies on.
            var configManager = shower.ConfigManager as PartOrSheathingConfigurationVmConfigManager<T>;

            // The duplicate is looked up by its id in a freshly obtained repository; if it is not
            // found there, no link entry is added.
            configManager.ConfigurationDuplicated += (sender, args) =>
            {
                var repository = PartConfiguration.PartOrSheathingConfigurationVmRepository<T>.GetRepository();
                var duplicatedConfig = repository.GetConfigBaseInfo().Find(x => x.GUID == args.ConfigurationId);

                if (duplicatedConfig == null)
                {
                    return;
                }

                // The new link entry takes the duplicate's name as both its first and last
                // argument, its GUID, type NONE and 0.
                var newConfig = new Tallenex.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase(
                    duplicatedConfig.ConfigurationName,
                    duplicatedConfig.GUID,
                    Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE,
                    0,
                    duplicatedConfig.ConfigurationName);


                if (isSheathingConfig)
                {
                    frameHostTypesConfig.AddNewSheathingConfig(newConfig);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.AddNewPanelingConfig(newConfig);
                }
            };

            // Renames and deletes are forwarded by configuration id to the matching sheathing or
            // paneling list of the link info.
            configManager.ConfigurationRenamed += (sender, args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfig.RenameSheathingConfig(args.ConfigurationId, args.ConfigurationName);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.RenamePanelingConfig(args.ConfigurationId, args.ConfigurationName);
                }
            };

            configManager.ConfigurationDeleted += (sender, args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfig.DeleteSheathingConfig(args.ConfigurationId);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.DeletePanelingConfig(args.ConfigurationId);
                }
            };

            // Picking a layer in the panel selects the configuration with the same name in the
            // manager's combo box. Only selections whose source is SheathingPaneling or Row count,
            // and the layer type must suit the window: a sheathing type for sheathing
            // configurations, or one of the eight listed types for part configurations.
            settingsPanel.FamilyTypeLayersSettings.LayerSelected += (sender, args) =>
            {
                if (args.SelectionSource != LayerSelectionSource.SheathingPaneling &&
                    args.SelectionSource != LayerSelectionSource.Row)
                    return;

                if (isSheathingConfig)
                {
                    if (!FrameLayerTypeUtils.IsSheathing(args.LayerType))
                        return;
                }

                if (isPanelingConfig)
                {
                    if (args.LayerType != FrameLayerType.Frame &&
                        args.LayerType != FrameLayerType.Nailer &&
                        args.LayerType != FrameLayerType.Siding &&
                        args.LayerType != FrameLayerType.WoodLog &&
                        args.LayerType != FrameLayerType.Batting &&
                        args.LayerType != FrameLayerType.SecondaryFrame &&
                        args.LayerType != FrameLayerType.VerticalSiding &&
                        args.LayerType != FrameLayerType.Paneling)
                        return;
                }

                // Matches by ConfigurationName and takes the first of any duplicates; if no item
                // has that name, the current selection is kept.
                var foundSheathing = configManager.cbConfigs.Items.OfType<T>().FirstOrDefault(x => x.ConfigurationName == args.SheathingPanelingConfigName);

                if (foundSheathing == null)
                {
                    return;
                }

                configManager.cbConfigs.SelectedItem = foundSheathing;
            };
        }

        /// <summary>
        /// Opens the dialog on a single configuration from the given repository, limited to what
        /// partLayerMetadata describes, with a checkbox bound to HideUnusedTabs on the effective
        /// configuration. Returns null when no shower is created, otherwise the result of
        /// ShowDialog.
        /// </summary>
        public static bool? ShowFormForModification<T>(UIApplication uiApp, GenericRepository<T> repository, PartLayerMetadata partLayerMetadata)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower = InitializeConfigurationWindow<T>(uiApp, repository, true);

            if (shower == null)
            {
                return null;
            }

            // Property path for the checkbox binding. It is chosen from the VM type of the
            // effective configuration and reused for every configuration the manager later
            // switches to.
            string hideUnusedTabsPathBinding = null;

            if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm is SheathingConfigurationVM sheathingConfigurationVm)
            {
                // Limit what we modify is visible, as the entire configuration may contain other layer types.
                hideUnusedTabsPathBinding = nameof(SheathingConfigurationVM.HideUnusedTabs);
                sheathingConfigurationVm.Visibility = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);
            }
            else if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm is PartConfigurationVM partConfigurationVm)
            {
                // Limit what we modify is visible, as the entire configuration may contain other layer types.
                hideUnusedTabsPathBinding = nameof(PartConfigurationVM.HideUnusedTabs);
                partConfigurationVm.Visibility = new PartConfigurationVM.VisibilitySettings(partLayerMetadata);
            }

            // This configuration is the checkbox's binding source until the manager raises
            // ConfigurationChanged.
            var configuration = shower.ConfigManager.GetCurentConfigVM();

            // Create a new checkbox to toggle unused tabs visibility.
            var hideUnusedTabsCheckbox = new CheckBox
            {
                Content = Ac.Mui.Localization.GetString(HideUnusedTabsLabelKey)
            };

            // Both state changes redraw the form and then move to the first tab with a visible
            // node, so the active tab still shows content after tabs are shown or hidden.
            hideUnusedTabsCheckbox.Checked += (sender, args) =>
            {
                shower.Form.Refresh();

                shower.Form.SetActiveTabWithFirstVisibleNode();
            };

            hideUnusedTabsCheckbox.Unchecked += (sender, args) =>
            {
                shower.Form.Refresh();

                shower.Form.SetActiveTabWithFirstVisibleNode();
            };

            // In WPF, IsChecked binds two-way by default, so toggling the checkbox writes
            // HideUnusedTabs on the effective configuration VM.
            var visibilityBinding = new Binding(hideUnusedTabsPathBinding)
            {
                Source = configuration.EffectiveConfigurationVm
            };

            hideUnusedTabsCheckbox.SetBinding(
                ToggleButton.IsCheckedProperty, visibilityBinding);

            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hideUnusedTabsCheckbox);

            // In modification mode InitializeConfigurationWindow creates a
            // SinglePartOrSheathingConfigurationVmConfigManager, which is what this cast relies
            // on.
            var configManager = shower.ConfigManager as SinglePartOrSheathingConfigurationVmConfigManager<T>;
            // When another configuration becomes current, its Visibility is rebuilt from the same
            // metadata and the checkbox is rebound to it. Without this, the checkbox would keep
            // driving the previous VM.
            configManager.ConfigurationChanged += (sender, args) =>
            {
                if (args.ConfigVm is SheathingConfigurationVM sheatheCofigVm)
                {
                    sheatheCofigVm.Visibility = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);
                    
                    var visibilityBinding = new Binding(hideUnusedTabsPathBinding)
                    {
                        Source = sheatheCofigVm
                    };

                    hideUnusedTabsCheckbox.SetBinding(
                        ToggleButton.IsCheckedProperty, visibilityBinding);
                }
                else if (args.ConfigVm is PartConfigurationVM partconfigVm)
                {
                    partconfigVm.Visibility = new PartConfigurationVM.VisibilitySettings(partLayerMetadata);

                    var visibilityBinding = new Binding(hideUnusedTabsPathBinding)
                    {
                        Source = partconfigVm
                    };

                    hideUnusedTabsCheckbox.SetBinding(
                        ToggleButton.IsCheckedProperty, visibilityBinding);
                }
            };

            return shower.Form.ShowDialog();
        }
        
        /// <summary>
        /// Opens the single-configuration dialog adjusted for opening modification. Returns false
        /// without showing anything unless partLayerMetadata is a ModifyOpeningPartLayerMetadata.
        /// The effective configuration, and any configuration switched to later, is adjusted
        /// through UpdateForOpeningModification.
        /// </summary>
        public static bool? ShowFormForOpeningsModification<T>(UIApplication uiApp, GenericRepository<T> repository, PartLayerMetadata partLayerMetadata)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            if (!(partLayerMetadata is ModifyOpeningPartLayerMetadata modifyOpeningPartLayerMetadata))
            {
                return false;
            }
            
            TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower = InitializeConfigurationWindow<T>(uiApp, repository, true);

            if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm is SheathingConfigurationVM sheathingConfigurationVm)
            {
                // Limit what we modify is visible, as the entire configuration may contain other layer types.
                sheathingConfigurationVm.UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
            }
            else if (shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm is PartConfigurationVM partConfigurationVm)
            {
                // Limit what we modify is visible, as the entire configuration may contain other layer types.
                partConfigurationVm.UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
            }

            // Each newly current configuration is adjusted the same way, and then the active tab
            // moves to its first visible node.
            var configManager = shower.ConfigManager as SinglePartOrSheathingConfigurationVmConfigManager<T>;
            configManager.ConfigurationChanged += (sender, args) =>
            {
                if (args.ConfigVm is SheathingConfigurationVM sheatheCofigVm)
                {
                    sheatheCofigVm.UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
                }
                else if (args.ConfigVm is PartConfigurationVM partconfigVm)
                {
                    partconfigVm.UpdateForOpeningModification(modifyOpeningPartLayerMetadata);
                }

                shower.Form.SetActiveTabWithFirstVisibleNode();
            };
            
            // The save button and the more-options menu are hidden; Hidden keeps their layout
            // space, unlike Collapsed.
            shower.Form.btSaveA.Visibility = Visibility.Hidden;
            shower.Form.MoreOptionsMenu.Visibility = Visibility.Hidden;

            // Done once before showing, so the dialog opens on a tab with a visible node.
            shower.Form.SetActiveTabWithFirstVisibleNode();

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Builds the shower for T and prepares its form. It picks the window id, title key and
        /// settings file by type, creates the config manager for the chosen mode, binds the current
        /// configuration, and applies size, help link, title, document holder, settings file and
        /// analytics tracking. Returns null when the shower reports the window as already opened.
        /// </summary>
        private static TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>>
            InitializeConfigurationWindow<T>(UIApplication uiApp, GenericRepository<T> repository, bool isModification)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            // For a T other than the two configuration VMs, these three values stay null.
            string guid = null;
            string messageKey = null;
            string settingsFilename = null;

            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                guid = SheathingConfigWindowGuid;
                messageKey = SheathingConfigWindowTitleMessageKey;
                settingsFilename = SheathingConfigWindowSettingsFilename;
            }
            else if (typeof(T) == typeof(PartConfigurationVM))
            {
                guid = PartConfigWindowGuid;
                messageKey = PartConfigWindowTitleMessageKey;
                settingsFilename = PartConfigWindowSettingsFilename;
            }

            var shower = new TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>>(guid, !isModification);

            // An already opened window with this id yields null, which ShowForm and
            // ShowFormForModification return without showing a dialog.
            if (shower.WasAlreadyOpened)
            {
                return null;
            }

            // Modification mode edits one configuration from the caller's repository; full mode
            // ignores the repository argument and takes the shared repository for T.
            if (isModification)
            {
                shower.ConfigManager = new SinglePartOrSheathingConfigurationVmConfigManager<T>(
                    shower.Form, uiApp.ActiveUIDocument.Document, repository);
            }
            else
            {
                repository = PartConfiguration.PartOrSheathingConfigurationVmRepository<T>.GetRepository();

                shower.ConfigManager = new PartOrSheathingConfigurationVmConfigManager<T>(shower.Form,
                    uiApp.ActiveUIDocument.Document, repository);
            }

            // GetCurentConfigVM below needs the config manager, so the manager is assigned first;
            // templates are set on the form before the configuration is bound to it.
            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);

            var config = shower.ConfigManager.GetCurentConfigVM();
            shower.Form.BindCurrentConfig(config);

            // Default size, applied before BindWindowSettingsToFile runs with the settings file
            // for this kind.
            shower.Form.Width = 1310;
            shower.Form.Height = 700;
            shower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
            // The title is the component display name, a period and a space, then the localized
            // window title.
            shower.Form.Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Ac.Mui.Localization.GetString(messageKey)}";
            shower.Form.DocHolder = new DocumentContainer(uiApp);
            EltaTo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, settingsFilename);
            
            DataAnalytics.GoogleAnalytics.Ga4TrackerHelper.AttachGATrakcingToWindow(shower.Form, false);

            return shower;
        }
    }
}
