/*
 * Handles the delete-tab button of the main window. It reads the category selected in listBox and
 * the tab selected in tc, then removes that tab's data in a way that depends on the category's
 * TAG. For nogging categories with an open frame, it deletes the tab's beams from the project,
 * removes the matching configuration, manager and binding entries, rebuilds tc and renumbers the
 * remaining tabs. Without a frame, it edits CurrentConfiguration and reloads the UI from it.
 * Detail categories remove parallel configuration, view model and binding entries and then rename
 * the tabs, while connection categories pass the removal to a manager.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Printing.IndexedProperties;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using EltaTo.CollectionExtensions;
using EltaTo.GeometryAnalyzer;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Ac.Products.Licence;
using EltaTo.CommonControls;
using EltaTo.Common;
using EltaTo.CompoundStructureExtensions;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.UnitUtilities;
using EltaTo.SplitExtentions;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Styles.CustomTemplates.TabControls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using HelixToolkit.Wpf;
using Line = Autodesk.Revit.DB.Line;
using TestStack.White.UIItems.ListBoxItems;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Every exception is swallowed, by the outer catch or by the inner ones. Steps that
        /// already ran before a failure stay applied, and the user gets no message.
        /// </summary>
        private void btDeleteTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selectedCategory = (DataContext as ObservableCollectionEx<NameIRuleParameterProviderExtended>)[listBox.SelectedIndex];
                // Both indices are captured before anything is removed. Removing items from a
                // collection bound to a WPF selector can change its SelectedIndex, so later reads
                // of the live value could point at a different tab.
                var categoryIndex = listBox.SelectedIndex;
                var tabIndex = tc.SelectedIndex;
                // The last remaining tab is never deleted. The check runs after the category is read, so
                // an invalid listBox selection still exits through the catch.
                if(tc.Items.Count <=1)return;
                if (selectedCategory.TAG == "Nogging")
                {
                    if (WPF?.Frame != null)
                    {
                        try
                        {
                            // The noggings list, the manager list and the bindings are parallel
                            // lists addressed by the same tabIndex. All three must drop the same
                            // position or later tabs pair with the wrong manager.
                            // The beams must be fetched from the manager and deleted from the
                            // project first, so that a failure there leaves all three lists as
                            // they were.
                            WPF.Frame.NoggingManagers.Managers[tabIndex].
                                GetAllBeams(ProjectDocument).
                                DeleteElements(ProjectDocument);
                            WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.RemoveAt(tabIndex);
                            WPF.Frame.NoggingManagers.Managers.RemoveAt(tabIndex);
                            // RuleParamProvider holds the category's tab bindings, and it is the
                            // same list that tc displays for this category.
                            var bindings = selectedCategory.RuleParamProvider;
                            bindings.RemoveAt(tabIndex);
                            // A fresh ObservableCollection copy is assigned so that tc regenerates
                            // its items from the shortened list instead of keeping the removed
                            // tab.
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(bindings);
                            int index = 0;
                            // Renumbers the remaining nogging view models by position. For
                            // example, with tabs 0, 1, 2 and 3, deleting tab 1 leaves three tabs
                            // whose Index values become 0, 1 and 2.
                            bindings.ForEachExt((x) => { ((NoggingInfoVM)x).Index = index++; });


                            // The tree's tab names depend on the tab count, so they are rebuilt
                            // for the current structural material type after the removal.
                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs,
                                GLOBAL_STATE.GetCurrentStructuralMaterialType());
                            // Selection falls back to the first tab, because tabIndex may now be
                            // past the end.
                            tc.SelectedIndex = 0;
                        }
                        catch
                        {
                            // ignored
                        }
                        // Returns even after a swallowed failure, so the frameless branch below
                        // never runs on the same click.
                        return;
                    }
                    // Without a frame, only the stored configuration changes and the whole UI is
                    // rebuilt from it. tc.SelectedIndex still equals tabIndex at this point.
                    CurrentConfiguration.NoggingsConfiguration.Noggings.Remove(CurrentConfiguration.NoggingsConfiguration
                        .Noggings[tc.SelectedIndex]);
                    // The edited configuration is selected again in cbConfigs before the UI is
                    // rebuilt. listBox is then set back to categoryIndex, so the user stays on the
                    // category they were deleting from.
                    cbConfigs.SelectedItem = CurrentConfiguration;
                    ReloadConfigurationInUI();
                    listBox.SelectedIndex = categoryIndex;
                    tc.SelectedIndex = 0;
                }
               
                else if (selectedCategory.TAG == "VerticalNogging")
                {
                    if (WPF?.Frame != null)
                    {
                        try
                        {
                            // The vertical nogging path mirrors the horizontal one, using the
                            // vertical configuration and manager lists. It follows the same order:
                            // delete the beams first, then remove the same tabIndex from all three
                            // lists.
                            WPF.Frame.VerticalNoggingManagers.Managers[tabIndex].
                                GetAllBeams(ProjectDocument).
                                DeleteElements(ProjectDocument);
                            WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings.RemoveAt(tabIndex);
                            WPF.Frame.VerticalNoggingManagers.Managers.RemoveAt(tabIndex);
                            var bindings = selectedCategory.RuleParamProvider;
                            bindings.RemoveAt(tabIndex);
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(bindings);
                            int index = 0;
                            bindings.ForEachExt((x) => { ((NoggingInfoVM)x).Index = index++; });


                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs,
                                GLOBAL_STATE.GetCurrentStructuralMaterialType());
                            tc.SelectedIndex = 0;
                        }
                        catch
                        {
                            // ignored
                        }
                        return;
                    }
                    // With no frame, the entry is removed by value from the vertical noggings
                    // list, at the position tc currently shows, and then the UI is rebuilt.
                    CurrentConfiguration.VerticalNoggingsConfiguration.Noggings.Remove(CurrentConfiguration
                        .VerticalNoggingsConfiguration
                        .Noggings[tc.SelectedIndex]);
                    cbConfigs.SelectedItem = CurrentConfiguration;
                    ReloadConfigurationInUI();
                    listBox.SelectedIndex = categoryIndex;
                    tc.SelectedIndex = 0;
                }
                else if (selectedCategory.TAG == "AdditionalDetails")
                {
                    // Additional details have no frame check and no index offset. Configuration
                    // tabs, view models and bindings all share tabIndex, and UpdateNames then
                    // renames the remaining tabs.
                    try
                    {
                        WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs.RemoveAt(tabIndex);
                        WPF.AdditionalDetailsManager.ViewModels.RemoveAt(tabIndex);
                        selectedCategory.RuleParamProvider.RemoveAt(tabIndex);
                        WPF.AdditionalDetailsManager.UpdateNames();
                        return;
                    }
                    catch
                    {
                        // ignored
                    }
                    
                }
                else if (selectedCategory.TAG == "DetailsOnHorElements")
                {
                    // Tab 0 of the plate details is fixed and has no entry in AdditionalTabs, so
                    // it cannot be deleted. Configuration positions are shifted down by one. For
                    // example, tabIndex 2 removes AdditionalTabs[1] but ViewModels[2] and binding
                    // 2.
                    if (tabIndex != 0)
                    {
                        WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs.RemoveAt(tabIndex -1);
                        WPF.DetailsOnPlateManager.ViewModels.RemoveAt(tabIndex);
                        selectedCategory.RuleParamProvider.RemoveAt(tabIndex);
                        // Renaming is seeded with the localized "tabVerticalHoles" string.
                        WPF.DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                    }
                }
                else if (selectedCategory.TAG == "VerHoleElements")
                {
                    // Same offset rule as the plate details: configuration index is tabIndex - 1,
                    // while view model and binding use tabIndex.
                    if (tabIndex != 0)
                    {
                        WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs.RemoveAt(tabIndex -1);
                        WPF.HolesOnPlateManager.ViewModels.RemoveAt(tabIndex);
                        selectedCategory.RuleParamProvider.RemoveAt(tabIndex);
                        // Hole tabs are renamed from the same localized string as the plate detail
                        // tabs.
                        WPF.HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                    }
                }
                else if (selectedCategory.TAG == "DetailsOnStud")
                {
                    // Stud details use the same rule: tab 0 is fixed, and the configuration index
                    // is tabIndex - 1. The only difference is that UpdateNames is called without a
                    // base name.
                    if (tabIndex != 0)
                    {
                        WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs.RemoveAt(tabIndex   -1);
                        WPF.DetailsOnStudManager.ViewModels.RemoveAt(tabIndex);
                        selectedCategory.RuleParamProvider.RemoveAt(tabIndex);
                        WPF.DetailsOnStudManager.UpdateNames();
                    }
                }
                else if (selectedCategory.TAG == "TConnection")
                {
                    // For T connections, the tab to remove is the one selected in the first
                    // TabControl nested inside tc's visual tree, not tc itself. If no nested
                    // TabControl exists, nothing is removed.
                    var hierarchicalMainTabControl = ActivateSelectedFramingElementTabService.FindVisualChildren<System.Windows.Controls.TabControl>(tc).FirstOrDefault();
                    if (hierarchicalMainTabControl != null)
                        WPF.TJoinsManager.RemoveClicked(hierarchicalMainTabControl.SelectedIndex);
                }
                else if (selectedCategory.TAG == "VConnection" || selectedCategory.TAG == "LConnection")
                {
                    // For V and L connections, each selected tab item carries its own manager. If
                    // the selected item is of another type, or has no manager, the click does
                    // nothing.
                    if (tc.SelectedItem is VmManagerDoubleTab vmManagerDoubleTab)
                    {
                        var vmManager = vmManagerDoubleTab.VmManager; 
                        if(vmManager != null)
                        {
                            // As with T connections, the index passed to RemoveClicked comes from
                            // the first TabControl nested inside tc.
                            var hierarchicalMainTabControl = ActivateSelectedFramingElementTabService.FindVisualChildren<System.Windows.Controls.TabControl>(tc).FirstOrDefault();
                            if (hierarchicalMainTabControl != null)
                                vmManager?.RemoveClicked(hierarchicalMainTabControl.SelectedIndex);
                        }

                    }
                    
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
