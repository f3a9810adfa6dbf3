/*
 * Handles the window's add-tab button, its keyboard shortcuts, a data-grid edit that spreads one
 * Framing value to every stud mark, and a short BindCurrentConfig overload. The add button reads
 * the section selected in listBox, branches on its TAG string, copies the settings of the inner
 * tab chosen in tc, and appends the copy as a new tab. For noggings, the copy goes into the live
 * WPF.Frame managers when a frame exists, and otherwise into CurrentConfiguration followed by a
 * full ReloadConfigurationInUI. Detail and hole sections append to WPF.DetailsConfiguration.
 * Connection sections hand the work to their join manager's AddClicked. The cellValueChanging
 * field is shared between the two grid handlers to block re-entrant edits.
 */
using EltaTo;
using EltaTo.BimCore;
using EltaTo.CommonControls;
using EltaTo.Repository;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.MenuBuilder;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Wpf.Styles.CustomTemplates.TabControls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using static System.Windows.Forms.AxHost;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using Prism.Mvvm;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Element = Autodesk.Revit.DB.Element;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Every branch starts from the settings of the inner tab selected in tc, so the new tab
        /// begins as a copy of what the user is looking at. The whole body sits in a try with an
        /// empty catch, so any exception ends the click with nothing reported. This includes a
        /// DataContext of another type or a listBox.SelectedIndex of -1. A TAG that matches no
        /// branch also does nothing.
        /// </summary>
        private void btAddTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The `as` cast gives null when DataContext is not this collection type, and
                // indexing it then throws into the outer catch.
                var ruleParameterProviderExtended = (this.DataContext as ObservableCollectionEx<NameIRuleParameterProviderExtended>)[this.listBox.SelectedIndex];
                // The listBox index is saved before any reload because ReloadConfigurationInUI can
                // change the selection, and it is restored afterwards in both nogging branches.
                var currentTabIndex = listBox.SelectedIndex;

                // This index selects which existing tab is cloned, and in the detail branches it
                // also picks the source config through a prior index.
                var selectedTabIndex = tc.SelectedIndex;

                // TAG strings are compared exactly and case-sensitively, so a section whose TAG
                // differs in spelling falls through every branch.
                if (ruleParameterProviderExtended.TAG == "Nogging")
                {
                    NoggingSettings newNogging = null;

                    // The selected tab's settings are cloned first. If the index is out of range,
                    // for example -1 when no inner tab is selected, the catch builds default
                    // settings instead.
                    try
                    {
                        if (CurrentConfiguration != null)
                        {
                            newNogging = CurrentConfiguration.NoggingsConfiguration.Noggings[selectedTabIndex].CloneXML();
                        }
                        else
                        {
                            newNogging = WPF.Frame.NoggingManagers.Managers[selectedTabIndex].Settings.CloneXML();
                        }
                    }
                    catch
                    {
                        // The fallback builds settings with no frame. It then copies the type
                        // family name, type name and UID from the first item of the first existing
                        // nogging, so the new tab uses the same member type. When no nogging
                        // exists, copyType stays null and the defaults are kept.
                        newNogging = new NoggingSettings(NoggingInfo.GetConfig(), (TotalFrame)null);

                        SerializedTypeByDepth copyType = null;

                        if (CurrentConfiguration != null)
                        {
                            // On the configuration side only the FirstOrDefault results are
                            // null-checked, while the frame side checks every link in the chain.
                            copyType = CurrentConfiguration.NoggingsConfiguration.Noggings.FirstOrDefault()
                                ?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;
                        }
                        else
                        {
                            copyType = WPF.Frame.NoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block
                                ?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        }

                        if (copyType != null)
                        {
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName =
                                copyType.TypeFamilyName;
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeName =
                                copyType.TypeName;
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeUID =
                                copyType.TypeUID;
                        }
                    }

                    // With no frame, the else branch dereferences CurrentConfiguration. If both
                    // are null, that throws into the outer catch.
                    if (WPF.Frame != null)
                    {
                        // The order matters here. The settings are added to the frame config,
                        // wrapped in a manager and registered, and only then does the standard
                        // manager rebuild from rule parameters, refresh, and raise
                        // insertNoggings_Rule so bindings re-read it.
                        WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings
                            .Add(newNogging);
                        NoggingsManager manager = new NoggingsManager(newNogging);
                        WPF.Frame.NoggingManagers.Managers.Add(manager);

                        WPF.StandartNoggingsManager.UpdateFromRuleParameters(ProjectDocument);
                        WPF.RefreshStandardNoggingManagers();
                        WPF.StandartNoggingsManager.RaisePropertyChanged(nameof(WPF.StandartNoggingsManager.insertNoggings_Rule));

                        // A single new collection is built from the refreshed view models and
                        // assigned both to the section's RuleParamProvider and to tc.ItemsSource,
                        // so both hold the same list.
                        ObservableCollectionEx<IRuleParameterExtendedProvider> items =
                            new ObservableCollectionEx<IRuleParameterExtendedProvider>(
                                WPF.StandartNoggingsManager.ViewModels);

                        ruleParameterProviderExtended.RuleParamProvider = items;

                        tc.ItemsSource = items;
                        

                        // Tab names are recomputed for the current structural material because the
                        // list has just grown by one.
                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                        try
                        {
                            // The last item is the nogging just appended, because the collection
                            // holds only the standard manager's view models.
                            tc.SelectedIndex = (tc.Items).Count - 1;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // Here only the stored configuration changes. Reselecting it in cbConfigs
                        // and reloading the UI rebuilds the tabs from it, and then the saved
                        // listBox index is restored.
                        CurrentConfiguration.NoggingsConfiguration.Noggings.Add(newNogging);
                        this.cbConfigs.SelectedItem = CurrentConfiguration;


                        ReloadConfigurationInUI();
                        this.listBox.SelectedIndex = currentTabIndex;

                        try
                        {


                            // Count() - 1 points at the appended nogging. For example, with 3
                            // noggings after the add, tab index 2 is selected.
                            this.tc.SelectedIndex = CurrentConfiguration.NoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            this.tc.SelectedIndex = 0;
                        }
                    }
                }
                else if (ruleParameterProviderExtended.TAG == "VerticalNogging")
                {
                    // This mirrors the horizontal nogging branch but reads and writes
                    // VerticalNoggingsConfiguration and the VerticalNoggingManagers.
                    NoggingSettings newNogging = null;

                    try
                    {
                        if (CurrentConfiguration != null)
                        {
                            newNogging = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings[selectedTabIndex].CloneXML();
                        }
                        else
                        {
                            newNogging = WPF.Frame.VerticalNoggingManagers.Managers[selectedTabIndex].Settings.CloneXML();
                        }
                    }
                    catch
                    {
                        newNogging = new NoggingSettings(NoggingInfo.GetConfig(), (TotalFrame)null);
                        // Default settings are created as a horizontal kind, so the stud type is
                        // switched to mark the fallback as a vertical nogging.
                        newNogging.Settings.StudsType = StudType.VerticalNoggingStud;

                        SerializedTypeByDepth copyType = null;

                        if (CurrentConfiguration != null)
                        {
                            copyType = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.FirstOrDefault()
                                ?.Block.Block.Definition.Items.FirstOrDefault()?.TypeDefinition;
                        }
                        else
                        {
                            copyType = WPF.Frame.VerticalNoggingManagers?.Managers?.FirstOrDefault()?.Settings?.Block?.Block
                                ?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
                        }

                        if (copyType != null)
                        {
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeFamilyName =
                                copyType.TypeFamilyName;
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeName =
                                copyType.TypeName;
                            newNogging.Block.Block.Definition.Items[0].TypeDefinition.TypeUID =
                                copyType.TypeUID;
                        }
                    }

                    if (WPF.Frame != null)
                    {
                        WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings
                            .Add(newNogging);
                        NoggingsManager manager = new NoggingsManager(newNogging);

                        WPF.Frame.VerticalNoggingManagers.Managers.Add(manager);

                        // As in the horizontal branch, the vertical manager is rebuilt and
                        // refreshed after the new manager is registered, and insertNoggings_Rule
                        // is raised for its bindings.
                        WPF.VerticalNoggingsManager.UpdateFromRuleParameters(ProjectDocument);

                        WPF.RefreshVerticalNoggingManagers();

                        WPF.VerticalNoggingsManager.RaisePropertyChanged(nameof(WPF.VerticalNoggingsManager.insertNoggings_Rule));

                        ObservableCollectionEx<IRuleParameterExtendedProvider> items =
                            new ObservableCollectionEx<IRuleParameterExtendedProvider>(
                                WPF.VerticalNoggingsManager.ViewModels
                                );

                        // The list holds the vertical manager's view models followed by the free
                        // vertical ones, so the new nogging is not necessarily the last item.
                        items.AddRange(WPF.VerticalFreeNoggingsManager.ViewModels);

                        ruleParameterProviderExtended.RuleParamProvider = items;

                        tc.ItemsSource =  items;


                        WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                        try
                        {
                            // Count - 2 selects the second-to-last item. For example, with 3
                            // vertical view models and 1 free one, there are 4 items, so index 2
                            // is the new vertical nogging.
                            tc.SelectedIndex = (tc.Items).Count - 2;
                        }
                        catch
                        {
                            tc.SelectedIndex = 0;
                        }

                    }
                    else
                    {
                        // In the configuration path, the target index is counted only over
                        // VerticalNoggingsConfiguration.Noggings, so Count() - 1 points at the
                        // appended nogging.
                        CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Add(newNogging);
                        this.cbConfigs.SelectedItem = CurrentConfiguration;


                        ReloadConfigurationInUI();
                        this.listBox.SelectedIndex = currentTabIndex;

                        try
                        {


                            this.tc.SelectedIndex = CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Count() - 1;
                        }
                        catch
                        {
                            this.tc.SelectedIndex = 0;
                        }
                    }
                }
                else if (ruleParameterProviderExtended.TAG == "AdditionalDetails")
                {
                    // The new view model is named "NEW" until UpdateNames runs. The empty catch
                    // stops the branch at the first failing step, leaving any earlier adds in
                    // place.
                    try
                    {
                        var detailConfig =
                            WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs[selectedTabIndex].CloneXML();

                        // The config is appended to AdditionalTabs before the view model is built
                        // around it, so both the configuration and the manager hold the new tab.
                        WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs.Add(
                            detailConfig
                            );

                        var newModel = new AdditionalDetailsVM(detailConfig, "NEW");

                        WPF.AdditionalDetailsManager.CreateRuleParameters(newModel);

                        WPF.AdditionalDetailsManager.ViewModels.Add(newModel);

                        // The section's own provider list receives the model as well, so the tab
                        // strip bound to it shows the new tab.
                        ruleParameterProviderExtended.RuleParamProvider.Add(
                            newModel);

                        WPF.AdditionalDetailsManager.UpdateNames();
                    }
                    catch
                    {
                    }
                }
                else if (ruleParameterProviderExtended.TAG == "DetailsOnHorElements")
                {
                    // The selected tab's rule-parameter values are written back to its view model
                    // first, so the clone below reflects edits that have not yet been saved.
                    WPF.DetailsOnPlateManager.ViewModels[selectedTabIndex].UpdateFromRuleParameters(ProjectDocument);

                    // Tab 0 maps to DetailsOnPlates itself, and tab n ≥ 1 maps to AdditionalTabs[n
                    // - 1]. For example, selectedTabIndex 2 gives prior 1, which is
                    // AdditionalTabs[1].
                    var prior = selectedTabIndex - 1;
                    VerticalHolesInfo current = WPF.DetailsConfiguration.DetailsOnPlates;

                    if (prior >= 0)
                    {
                        current = WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs[prior];
                    }

                    var detailConfig =
                        current.CloneXML();

                    WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs.Add(
                        detailConfig
                        );

                    // Unlike the hole and stud branches, this call passes isDetails: true.
                    var newModel = WPF.DetailsOnPlateManager.CreateVm(detailConfig, isDetails: true);

                    WPF.DetailsOnPlateManager.CreateRuleParameters(newModel);

                    WPF.DetailsOnPlateManager.ViewModels.Add(newModel);

                    ruleParameterProviderExtended.RuleParamProvider.Add(
                        newModel);

                    // Tabs are renamed with a localized caption after the add, so the new tab gets
                    // a name in sequence with the others.
                    WPF.DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("globalCaptionDetails"));
                }
                else if (ruleParameterProviderExtended.TAG == "TConnection")
                {
                    // Only the first nested TabControl found inside tc is used, and its
                    // SelectedIndex is passed to the T-join manager. If none is found, nothing is
                    // added.
                    var selectedTabX = ActivateSelectedFramingElementTabService.FindVisualChildren<TabControl>(tc).FirstOrDefault();

                    if (selectedTabX != null)
                        WPF.TJoinsManager.AddClicked(selectedTabX.SelectedIndex);
                }
                else if (ruleParameterProviderExtended.TAG == "VConnection")
                {
                    // The manager comes from the selected item of tc. It is null, and the click
                    // does nothing, when that item is not a VmManagerDoubleTab.
                    IJoinManagerAddRemove manager = (tc.SelectedItem as VmManagerDoubleTab)?.VmManager;

                    if (manager != null)
                    {
                        // As with T-joins, the first nested TabControl's selection tells the
                        // manager which entry to base the new one on.
                        TabControl selectedTabX = ActivateSelectedFramingElementTabService.FindVisualChildren<TabControl>(tc).FirstOrDefault();
                        if (selectedTabX != null)
                            manager.AddClicked(selectedTabX.SelectedIndex);
                    }
                }
                else if (ruleParameterProviderExtended.TAG == "LConnection")
                {
                    // This is the same flow as the V-connection branch, with the manager taken
                    // from whatever VmManagerDoubleTab is selected.
                    IJoinManagerAddRemove manager = ((tc.SelectedItem as VmManagerDoubleTab)?.VmManager);

                    if (manager != null)
                    {
                        TabControl selectedTabX = ActivateSelectedFramingElementTabService.FindVisualChildren<TabControl>(tc).FirstOrDefault();
                        if (selectedTabX != null)
                            manager.AddClicked(selectedTabX.SelectedIndex);
                    }
                }
                else if (ruleParameterProviderExtended.TAG == "VerHoleElements")
                {
                    // This follows the DetailsOnHorElements pattern with HolesOnPlates: tab 0 is
                    // the base config, and later tabs map to AdditionalTabs[selectedTabIndex - 1].
                    WPF.HolesOnPlateManager.ViewModels[selectedTabIndex].UpdateFromRuleParameters(ProjectDocument);

                    var prior = selectedTabIndex - 1;
                    VerticalHolesInfo current = WPF.DetailsConfiguration.HolesOnPlates;

                    if (prior >= 0)
                    {
                        current = WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs[prior];
                    }

                    var detailConfig =
                        current.CloneXML();

                    WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs.Add(
                        detailConfig
                        );

                    // CreateVm is called here without the isDetails argument.
                    var newModel = WPF.HolesOnPlateManager.CreateVm(detailConfig);

                    WPF.HolesOnPlateManager.CreateRuleParameters(newModel);

                    WPF.HolesOnPlateManager.ViewModels.Add(newModel);

                    ruleParameterProviderExtended.RuleParamProvider.Add(
                        newModel);

                    // The rename uses the localized caption for the vertical-holes tab.
                    WPF.HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                }
                else if (ruleParameterProviderExtended.TAG == "DetailsOnStud")
                {
                    // This is the same pattern again for DetailsOnStud: write back the selected
                    // tab's values, clone the base or additional config, and append it.
                    WPF.DetailsOnStudManager.ViewModels[selectedTabIndex].UpdateFromRuleParameters(ProjectDocument);

                    var prior = selectedTabIndex - 1;
                    VerticalHolesInfo current = WPF.DetailsConfiguration.DetailsOnStud;

                    if (prior >= 0)
                    {
                        current = WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs[prior];
                    }

                    var detailConfig =
                        current.CloneXML();

                    WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs.Add(
                        detailConfig
                        );

                    var newModel = WPF.DetailsOnStudManager.CreateVm(detailConfig);

                    WPF.DetailsOnStudManager.CreateRuleParameters(newModel);

                    WPF.DetailsOnStudManager.ViewModels.Add(newModel);

                    ruleParameterProviderExtended.RuleParamProvider.Add(
                        newModel);

                    // UpdateNames takes no caption here, unlike the plate and hole managers.
                    WPF.DetailsOnStudManager.UpdateNames();

                }


            }
            catch
            {
            }

        }

        /// <summary>
        /// Routed key handler. F1 is only marked handled, so no later handler on the route reacts
        /// to it. F12 toggles both tool-settings panels, F8 toggles only the instance panel, and
        /// other keys are ignored.
        /// </summary>
        private void XXYYZZ_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.F1)
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.F9)
                {
                    // The model is updated before the flag flips, so it is read under the old
                    // read-only state.
                    WPF.UpdateModel(ProjectDocument);

                    // Pressing F9 twice restores the original value. ReloadConfigurationInUI then
                    // rebuilds the controls so they pick up the new read-only state.
                    GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY =
                     !GLOBAL_SETTINGS.IS_DEPTH_BY_CORE_READONLY;
                    ReloadConfigurationInUI();
                }
                else if (e.Key == Key.F12)
                {
                    // The null-conditional calls make F12 and F8 do nothing when either view model
                    // has not been created.
                    WPF.typeToolSettingsVM?.ShowHideSettings();
                    WPF.instanceToolSettingsVM?.ShowHideSettings();
                }
                else if (e.Key == Key.F8)
                {
                    WPF.instanceToolSettingsVM?.ShowHideSettings();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The handler always finishes with cellValueChanging set to false, so moving the current
        /// cell leaves the next cell edit free to be processed.
        /// </summary>
        private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                cellValueChanging = true;
                cellValueChanging = false;
            }
            catch
            {
                this.cellValueChanging = false;
            }
        }

        /// <summary>
        /// Only a TextBox edit in the column whose header text is "Framing" is handled, and it is
        /// skipped while cellValueChanging is set.
        /// </summary>
        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (!cellValueChanging && e.EditingElement is TextBox)
                {
                    TextBox text = e.EditingElement as TextBox;

                    if (e.Column.Header.ToString() == "Framing")
                    {
                        // The flag is raised before writing and refreshing, so edit events caused
                        // by Items.Refresh are ignored instead of spreading the value again.
                        cellValueChanging = true;
                        // The typed text is written to the Framing of every StudMarkParameters in
                        // MARKS, and then of every entry in _markConf.StudsMarkParameters, so one
                        // edit applies to all stud marks.
                        foreach (var item in MARKS)
                        {
                            if (item is StudMarkParameters)
                            {
                                StudMarkParameters pars = item as StudMarkParameters;

                                pars.Framing = text.Text;
                            }
                        }

                        foreach (StudMarkParameters item in _markConf.StudsMarkParameters)
                        {
                            item.Framing = text.Text;
                        }

                        (sender as DataGrid)?.Items.Refresh();

                        // The flag is cleared after the refresh so the next user edit is
                        // processed. The catch clears it too, so a failure does not leave later
                        // edits blocked.
                        cellValueChanging = false;
                    }
                }
            }
            catch
            {
                cellValueChanging = false;
            }

        }

        /// <summary>
        /// This overload forwards to the full BindCurrentConfig with the empty types filter from
        /// DefaultFrameInfoWPF and resetNaming set to true.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType, Config.ConfigurationType ct)
        {
            // Passing true asks the full overload to reset naming every time a configuration is
            // bound through this shorter call.
            var resetNaming = true;

            BindCurrentConfig(configBase, materialType, DefaultFrameInfoWPF.GetEmptyTypesFilter(), resetNaming, ct);
        }
    }
}
