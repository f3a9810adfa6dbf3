/*
 * Binds a framing configuration to the window and runs the pick-element round trips for additional
 * elements. BindCurrentConfig detaches the material combobox handler, resets the warning labels
 * and the material list, and builds a DefaultFrameInfoWPF that fits the configuration's runtime
 * type. It then makes that object's TreeTabs the DataContext, reattaches the handler and raises
 * OpenningConfigurationChanged. The ShowDialogModify… methods resize or keep the layout, store the
 * afterPick callback in _afterPick and wire the "pickElementToOffsetFrom" rule parameter to a
 * handler. That handler hides the window, runs a Revit selection service, calls _afterPick and
 * reopens the dialog. Other handlers sync a layer selection to the configuration type and name,
 * and put length text back into project display format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EltaTo.CommonControls.Filtering.Implementations;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Wpf.Styles;
using System.Windows.Controls.Primitives;
using Autodesk.Revit.DB.Structure;
using EltaTo.Wpf.Styles.CustomTemplates.Menus;
using EltaTo.Wpf.Styles.CustomTemplates.LayoutTemplate;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Forms.HostLink;
using EltaTo.Wpf.Styles.CustomTemplates.IconButtons;
using EltaTo.Wpf.Styles.CustomTemplates.TabControls;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.UnitUtilities;
using Tallenex.Revit.Framing4D.UI;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using System.Windows.Media;
using static Ac.Mui.Localization;
using Colors = System.Windows.Media.Colors;


namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    ///     Logika interakcji dla klasy MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged,
        IBindCondigurationToFramingWindow

    {
        #region IBindCondigurationToFramingWindow

        /// <summary>
        /// Each step sits in its own try block with an empty catch, so a failure skips only the
        /// rest of that block; the handler is still reattached and the event still raised. If
        /// configBase matches none of the three types, WPF stays null, WPF.TreeTabs throws after
        /// DataContext was set to null, and the window is left with no DataContext.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,
            TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct)
        {
            try
            {
                try
                {
                    // Detached so the programmatic selection in InitMaterialsCombobox does not
                    // call CbMaterialType_OnSelectionChanged against the previous view model; it
                    // is reattached only after the new WPF exists.
                    cbMaterialType.SelectionChanged -= CbMaterialType_OnSelectionChanged;
                }
                catch
                {
                }

                SetWarningLabels(configBase);

                InitMaterialsCombobox(materialType);
                // Cleared before the type checks so a configuration of an unmatched type cannot
                // leave the previous view model in place.
                WPF = null;

                if (
                    configBase is JoinedOpeningConfig)
                {
                    var joinedOpeningConfig = configBase as JoinedOpeningConfig;

                    // Joined openings use the materialType argument, while the
                    // FrameInfoOpeningConfig branch below reads the material from GLOBAL_STATE
                    // instead.
                    WPF = new DefaultFrameInfoWPF(joinedOpeningConfig.JoinType, new DefaultFrameInfo(),
                        extendEndsEnabled, joinedOpeningConfig, ProjectDocument, _globalBeams, this,
                        _ft, ct,materialType,typesFilter)
                    { FormMultiConfigController = _ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController };
                }
                else if (configBase is FrameInfoOpeningConfig)
                {
                    var openingConfig = (FrameInfoOpeningConfig)configBase;
                    WPF = new DefaultFrameInfoWPF(openingConfig.OpeningType,
                    typesFilter, extendEndsEnabled, new DefaultFrameInfo(), openingConfig, ProjectDocument, _globalBeams,
                        this, _ft, ct,GLOBAL_STATE.GetCurrentStructuralMaterialType())
                    { FormMultiConfigController = _ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController };
                }
                else if (configBase is FrameDetailsConfiguration)
                {
                    var detailConfig = configBase as FrameDetailsConfiguration;
                    WPF = new DefaultFrameInfoWPF(detailConfig, ProjectDocument, _globalDetails,
                        this, _ft, ct, _RefreshControls, materialType)
                    { FormMultiConfigController = _ConfigController, CC = OpeningConfigOrJoinedOpeningConfigController };
                }

                // Setting null before the new value makes bindings re-evaluate even when TreeTabs
                // returns the same instance as before.
                DataContext = null;
                DataContext = WPF.TreeTabs;
                listBox.SelectedIndex = 0;
            }
            catch
            {
            }

            try
            {
                cbMaterialType.SelectionChanged += CbMaterialType_OnSelectionChanged;
            }
            catch
            {
            }

            try
            {
                // Runs only when there are subscribers; the labels are computed again afterwards
                // so any IsValid change made by a subscriber shows in the buttons and warning.
                if (OpenningConfigurationChanged != null)
                {
                    OpenningConfigurationChanged(configBase, OpeningConfData);
                    SetWarningLabels(configBase);
                }
            }
            catch
            {
            }
        }
        #region Material

        /// <summary>
        /// Fills the combobox with a single entry, the one for materialType, so the user cannot
        /// switch material here. Any value other than Wood or PrecastConcrete gets the Steel entry;
        /// for such a value, e.g. Concrete, the list holds Steel, First finds no match and throws,
        /// and the catch leaves the list shown with nothing selected.
        /// </summary>
        private void InitMaterialsCombobox(StructuralMaterialType materialType)
        {
            try
            {
                var emurations = new List<EnumerationMember>();
                var Steel = new EnumerationMember
                {
                    Description = "Steel1",
                    Value = StructuralMaterialType.Steel
                };
                var Wood = new EnumerationMember
                {
                    Description = "Wood1",
                    Value = StructuralMaterialType.Wood
                };
                var PrecastConcrete = new EnumerationMember
                {
                    Description = "Precast Concrete1",
                    Value = StructuralMaterialType.PrecastConcrete
                };
                if (materialType == StructuralMaterialType.Wood)
                {
                    emurations.Add(Wood);
                }
                else if (materialType == StructuralMaterialType.PrecastConcrete)
                {
                    emurations.Add(PrecastConcrete);
                }
                else
                {
                    emurations.Add(Steel);
                }

                // Clearing DataContext stops the combobox from inheriting the window's context, so
                // it shows only the list assigned below.
                cbMaterialType.DataContext = null;
                cbMaterialType.ItemsSource = emurations;
                cbMaterialType.DisplayMemberPath = "Description";
                cbMaterialType.SelectedItem = emurations.First(x => (StructuralMaterialType)x.Value == materialType);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// OK and Apply are enabled exactly when the configuration is valid. The "types not found"
        /// text is always assigned but becomes visible only for an invalid configuration; both
        /// valid branches end with the label collapsed, and the WarningDisabled brush is applied
        /// only in the valid case.
        /// </summary>
        private void SetWarningLabels(IXmlConfigurationBase configBase)
        {
            try
            {
                buttonOk.IsEnabled = buttonApply.IsEnabled = configBase.IsValid;
                labelWarning.Content = GetString("warningSomeTypesInConfNotFound",
                    "Some types in the configuration were not found in the current project.");
                if (configBase.IsValid)
                {
                    labelWarning.Foreground = Theme.GetResource(ThemeResourceKey.WarningDisabled) as SolidColorBrush;
                    if (configBase is FrameInfoOpeningConfig)
                    {
                        ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning();
                    }
                    else
                    {
                        labelWarning.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    labelWarning.Visibility = Visibility.Visible;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only collapses the warning label, which has the same effect as the branch for
        /// configurations that are not openings.
        /// </summary>
        public void ShowOldOpeningsWillBeReplacedWithCutomOpeningsWarning()
        {
            labelWarning.Visibility = Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Passes the chosen material to the controller so its controls refresh for that material.
        /// Nothing happens when CC is null; a null WPF throws and the catch swallows it.
        /// </summary>
        private void CbMaterialType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (WPF.CC!=null && cbMaterialType.SelectedItem is EnumerationMember enumerationMember)
                    WPF.CC.RefreshControls((StructuralMaterialType)enumerationMember.Value);
            }
            catch
            {
            }
        }

        

        #region showDimenssionForm

        /// <summary>
        /// Static: builds the workshop drawing window for the document, gives its config manager
        /// the callback that opens the STags window, and shows it modally. Any exception is
        /// ignored, so a failure means no window.
        /// </summary>
        public static void ShowShopDrawingsForm(Document doc, System.Action showStagsWindow)
        {
            try
            {
                var conf = new FramingWorkshopConfigShower(doc);

                var window = conf.InitWorkshopDrawingForm("", false);
                window.ConfigManager.SetShowSTagsAction(showStagsWindow);
                window.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Sets the horizontal-additional layout (1170 by 985, configuration panels hidden), binds
        /// window settings to its own XML file and stores afterPick for the pick handler.
        /// ShowDialog is outside the try, so the dialog still opens if any setup step fails.
        /// </summary>
        public void ShowDialogModifyAdditional(System.Action afterPick)
        {
            try
            {
                Width = 1170;
                Height = 985;
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                this.BindWindowSettingsToFile("HorizontalAdditionalWindowSettings.xml", true, true);
                _afterPick = afterPick;
                // Either null step, a missing view model or a parameter that is not
                // RuleParameterExtendedWithCommand, leaves the pick button without a command.
                var elementToOffsetRuleParameterex = _WPF.HorAdditionalElementInfoVm?.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                if (elementToOffsetRuleParameterex != null)
                    elementToOffsetRuleParameterex.Command = new RelayCommandWithRS(param => { CommandClickedPickElementAdditionalHorizontal(); }, param => true);
            }
            catch
            {
            }

            ShowDialog();
        }

        /// <summary>
        /// Round trip for a horizontal pick: the window is hidden so the user can select in Revit,
        /// the service recalculates the offset, _afterPick runs, and ShowDialogModifyAdditional
        /// reapplies the layout and rewires the command before showing the dialog again.
        /// </summary>
        private void CommandClickedPickElementAdditionalHorizontal()
        {
            try
            {
                Visibility = Visibility.Hidden;
                // Pushes the values edited in the rule parameters into the model first, so the
                // service reads the current AdditionlElementInfo.
                _WPF.HorAdditionalElementInfoVm.UpdateFromRuleParameters(ProjectDocument);
                var service = new AdditionalHorizontalPickElementRecalculateOffset(
                    _WPF.Frame.CommonWallFrameInfo.FrameV, _WPF.AdditionlElementInfo, new Autodesk.Revit.UI.UIDocument(ProjectDocument), _WPF.Frame);
                service.SelectElementRecalculateOffset();

                _afterPick();
                ShowDialogModifyAdditional(_afterPick);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as the horizontal variant, with a 780 by 640 layout and a separate settings
        /// file. The pick command is wired only when _base1 is an
        /// AdditionalVerticalAdditionalStudCreateData; otherwise the dialog opens with no command
        /// on that parameter.
        /// </summary>
        public void
            ShowDialogModifySupportStud(System.Action afterPick)
        {
            try
            {
                configGrid.Visibility = Visibility.Collapsed;
                configBorder.Visibility = Visibility.Collapsed;
                Width = 780;
                Height = 640;
                this.BindWindowSettingsToFile("VerticalAdditionalWindowSettings.xml", true, true);
                _afterPick = afterPick;
                if (_WPF.VerAdditionalElementInfoVm._base1 is AdditionalVerticalAdditionalStudCreateData)
                {
                    var elementToOffsetRuleParameterex = _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (elementToOffsetRuleParameterex != null)
                        elementToOffsetRuleParameterex.Command = new RelayCommandWithRS(param => { CommandClickedPickElementVerticalSupport(); }, param => true);
                }
            }
            catch
            {
            }

            ShowDialog();
        }

        /// <summary>
        /// Unlike ShowDialogModifySupportStud, this leaves size, panel visibility and window
        /// settings unchanged. A pick started here reopens through ShowDialogModifySupportStud, so
        /// after one pick the window takes the support-stud layout.
        /// </summary>
        public void
            ShowDialogModifyAdditionalVerticalBlock(System.Action afterPick)
        {
            try
            {
                _afterPick = afterPick;
                if (_WPF.VerAdditionalElementInfoVm._base1 is AdditionalVerticalAdditionalStudCreateData)
                {
                    var elementToOffsetRuleParameterex = _WPF.VerAdditionalElementInfoVm.RuleParameters.FindParameter("pickElementToOffsetFrom") as RuleParameterExtendedWithCommand;
                    if (elementToOffsetRuleParameterex != null)
                        elementToOffsetRuleParameterex.Command = new RelayCommandWithRS(param => { CommandClickedPickElementVerticalSupport(); }, param => true);
                }
            }
            catch
            {
            }

            ShowDialog();
        }

        private void CommandClickedPickElementVerticalSupport()
        {
            try
            {
                Visibility = Visibility.Hidden;
                _WPF.VerAdditionalElementInfoVm.UpdateFromRuleParameters(ProjectDocument, false);
                // The frame manager is looked up for the frame's host in the project document and
                // passed with the stud data that was wired in the show methods.
                var service = new VerticalSupportPickElementRecalculateOffset(
                    WallFramingManager.GetFrameManager(_WPF.Frame.CommonWallFrameInfo.GetFrameHost(ProjectDocument), _WPF.Frame),
                    _WPF.VerAdditionalElementInfoVm._base1 as AdditionalVerticalAdditionalStudCreateData);

                // The picked offset is written, to both Offset and DistanceFromLock, only when
                // selection returns true; _afterPick and the reopen run whether or not a pick
                // succeeded.
                if(service.SelectElementRecalculateOffset(out var offset)) 
                    {
                    _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.Offset =
                        _WPF.AdditionlVertElementInfo.Settings.LockToElementSettings.DistanceFromLock = offset;
                    }
                _afterPick();
                ShowDialogModifySupportStud(_afterPick);
            }
            catch
            {
            }
        }

        #region Host Link View

        private void HandleHostLinkButtonClicked(object sender, RoutedEventArgs e)
        {
            // Toggles the visibility of the host link settings panel.
            HostLinkSettingsVisible = !HostLinkSettingsVisible;
        }

        /// <summary>
        /// Acts only on selections made in the combobox or on a row. It moves the form to the
        /// chosen framing configuration after three checks: the layer type maps to a configuration
        /// type, the name is among the configurations allowed for that layer, and the
        /// configuration-type rule parameter has a matching key.
        /// </summary>
        private void HandleFamilyTypeLayersSettingsFramingConfigSelection(
            object sender,
            LayerSelectedEventArgs eventArgs)
        {
            if (
                eventArgs.SelectionSource != LayerSelectionSource.Combobox &&
                eventArgs.SelectionSource != LayerSelectionSource.Row)
            {
                return;
            }

            var newConfigType = eventArgs.LayerType.MapTo();

            // Example: a layer type that maps to NONE, or a name absent from the allowed non-NONE
            // configurations, leaves the form unchanged.
            if (newConfigType == ConfigurationType.NONE ||
                !EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(_frameHostTypesConfig?.AllFramingConfigurations, eventArgs.LayerType)
                .Where(x => x.Ct != ConfigurationType.NONE)
                .Any(x => x.Name == eventArgs.FramingConfigName)
            )
            {
                return;
            }

            var configTypeRuleParameter = WPF.CommonSettingsVm.RuleParameters.FirstOrDefault(x => x.Name == "ruleConfigurationType");
            // Each KeyPROP is parsed as a ConfigurationType name; keys that do not parse or name
            // another type are skipped.
            var configTypeRuleParameterKeyValueControl = configTypeRuleParameter?
                .KeyValues.FirstOrDefault(x =>
                    Enum.TryParse<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType>(x.KeyPROP, out var configType)
                    && configType == newConfigType);

            if (configTypeRuleParameterKeyValueControl == null)
            {
                return;
            }

            // Update active framing configuration and config type.
            var currentConfigType = CurrentConfiguration.DefaultCommonFramingSettings.ConfigType;
            // When the type changes, the active name is stored before cbConfigType is changed, so
            // it is already set when the type selection takes effect. When the type is the same,
            // only the configuration combobox is moved.
            if (newConfigType != currentConfigType)
            {
                WPF.FormMultiConfigController.ActiveConfigName = eventArgs.FramingConfigName;
                cbConfigType.SelectedValue = configTypeRuleParameterKeyValueControl.KeyPROP;
            }
            else
            {
                // Looks the configuration up by name among the items already loaded in cbConfigs;
                // no match leaves the selection as it is.
                var config = cbConfigs.Items.OfType<FrameConfigurationInfo>().FirstOrDefault(x =>
                    x.ConfigurationName == eventArgs.FramingConfigName
                );
                if (config == null)
                {
                    return;
                }

                cbConfigs.SelectedItem = config;
            }
        }

        #endregion

        #region TextBox_OnPreviewLostKeyboardFocus

        /// <summary>
        /// Round-trips the text: it is parsed as a length in the project's display units into an
        /// internal API value, then formatted back for display. A typed value thus ends up in the
        /// project's display format before the binding source is updated.
        /// </summary>
        private void TextBox_OnPreviewLostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source is TextBox tb)
            {
                var tbInVisibleFormat = MyUnit.ConvertFromApiToVisibleStringValue(
                    MyUnit.ConvertLengthToApiFromVisibleStringValue(tb.Text, ProjectDocument), ProjectDocument, SpecTypeId.Length);
                tb.Text = tbInVisibleFormat;
                // The null check means a TextBox with no Text binding only gets its text
                // rewritten.
                tb.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }

        #endregion
    }
}
