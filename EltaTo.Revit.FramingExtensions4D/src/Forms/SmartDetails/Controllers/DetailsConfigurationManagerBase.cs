/*
 * Runs the smart details configuration window. It connects the tree configuration window's menu
 * items and buttons to handlers that save, save as, rename, delete and create configurations.
 * Configurations are stored as XML files in a folder per element category, and rules can be added
 * or removed as tabs. Most handlers read the selected configuration from the CbConfigs combobox,
 * either directly or through GetCurentConfig. Insert and Apply close or hide the window, run the
 * work through an ActionExecutor inside the global smart-connections transaction, and pass it to
 * the static DetailsInsertUpdateDelegate. Static helpers resolve and create the configuration
 * folder tree, including moving an older flat layout into Metric and Imperial subfolders.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using Microsoft.Win32;
using EltaTo.Revit.Extentions.Utilities;
using System.Xml.Serialization;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Repository.Configuration;
using System.Text.RegularExpressions;
using EltaTo.CommonControls.UI.GetValueViews;
using System.Windows;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Common.DTO;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Wpf.Styles;
using Mui = Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    using EltaTo.CollectionExtensions;
    using EltaTo.ElementUtils;
    using EltaTo.ElementUtils.SelectionFilter;
    using EltaTo.Revit.FramingExtensions4D.Classes;
    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
    using EltaTo.Wpf.Extensions.Base;
    using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
    using ElementExtentions;
    using FramingExtensions4D.Classes.Utils;
    using Prism.Events;
    using System;
    using System.Windows.Controls;
    using Button = System.Windows.Controls.Button;
    using System.IO;
    using EltaTo.Repository.Repositories.Interfaces;

    /// <summary>
    /// Base controller for the configuration window; Reload and PersistDefault are empty here, so
    /// saving the default name and reloading the list only take effect when a derived class
    /// overrides them.
    /// </summary>
    public class DetailsConfigurationManagerBase : ConfigManagerBase, IConfigManagerVM<DetailsConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Each manager has its own aggregator, used to pass change events from the filter tree
        /// model back to this manager.
        /// </summary>
        protected Prism.Events.IEventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// Loads and saves the filter tree settings that CreateFilterTreeViewControls binds and
        /// FilterSmartDetailsTreeViewModelConfigurationChanged persists.
        /// </summary>
        private readonly ISingularRepositoryWithMaybe<FilterSmartDetailsTreeViewModel> _filterTreeViewModelRepository = new FilterSmartDetailsTreeViewModelRepository();
        protected SmartDetailsConfigurationType _configType;
        /// <summary>
        /// Static and overwritten by every constructor, so Insert, the Apply action and the
        /// selection filters use the application of the most recently constructed manager.
        /// </summary>
        public static Autodesk.Revit.UI.UIApplication uiApplication;
        /// <summary>
        /// True when existing details are edited; it relabels buttons, disables rename, create and
        /// delete, and makes Save As restore the in-memory configuration afterwards.
        /// </summary>
        protected readonly bool IsUpdate;
        /// <summary>
        /// Host elements passed in by the caller; Insert uses them, and Apply refreshes those whose
        /// host ids match the hosts it processed.
        /// </summary>
        public List<SmartDetailHost> ElementsForDetailsInsertion;
        /// <summary>
        /// Performs the actual insertion or update. Insert calls it without a null check, so it
        /// must be assigned before any insert or apply runs.
        /// </summary>
        public static Func<Autodesk.Revit.UI.UIApplication, List<SmartDetailHost>, SmartDetailsConfiguration, bool, bool, bool, InsertAction, Autodesk.Revit.DB.FamilyInstance>
            DetailsInsertUpdateDelegate;
        /// <summary>
        /// Not assigned in this class; Save As, CreateNewConfig and GetNewConfigElementCategory
        /// dereference it, so a derived class must set it first.
        /// </summary>
        protected FilterByConfigGroupsManager _filterConfigsByGroupManager;

        public static string SplitsRepositoryFolderName = "Splits";
        public static string SmartDetailsConfigurationsFolderName = "SmartDetailsConfigurations";
        /// <summary>
        /// Set by CreateJoinIntoSystemConfigrationControls only for the MEP hangers tool, and only
        /// when the first row holds a ConfigurationGroupCombobox; InitializeCommands needs it to be
        /// non-null.
        /// </summary>
        protected Button btGroups;
        protected ComboBox _cbCategories;
        protected DetailsConfigurationControl _configurationsUiControl;
        protected ActionExecutor TaskExecutor;
        /// <summary>
        /// Created once in the constructor and shared by every tab provider and view model, so all
        /// rule tabs call the same add and remove handlers.
        /// </summary>
        private WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        private WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;
        private WeakFunc<bool> _canAddTab;
        private WeakFunc<bool> _canRemoveTab;
        private JointIntoSystemUserControl _jointIntoSystemUserControl;
        private FilterTreeViewUserControl _filterTreeViewUserControl;
        /// <summary>
        /// Stays null until CreateFilterTreeViewControls runs, and GetCurentConfigVM passes
        /// whatever value it holds into every view model it builds.
        /// </summary>
        private FilterSmartDetailsTreeViewModel _filterTreeNodesSettings;

        public DetailsConfigurationManagerBase(SmartDetailsConfigurationType configType, Autodesk.Revit.UI.UIApplication uiApp, TreeConfigMainWindow form,
            DetailsConfigurationControl configurationsUiControl, bool isUpdate, List<SmartDetailHost> selectedElements, bool canBeModless,
            ActionExecutor actionExecutor = null)
                : base(uiApp.ActiveUIDocument.Document, form)
        {
            // When no executor is supplied, a new one is built for this application.
            this.TaskExecutor = actionExecutor ?? new EltaTo.Common.Excecutors.Implementations.ActionExecutor(uiApp);
            // A fresh modeless session starts with nothing selected, while update mode and modal
            // use keep the current selection.
            if (canBeModless && !isUpdate)
            {
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
            }

            // The base window's list box is hidden and its item template removed; configurations
            // are picked through CbConfigs instead.
            Window.listBox.Visibility = System.Windows.Visibility.Collapsed;
            Window.listBox.ItemTemplate = null;
            this._configType = configType;
            // The application is stored in two static places, this class and the mouse-move image
            // tab base, so tabs can reach it without a reference to this manager.
            uiApplication = uiApp;
            MouseMoveChangeImageTabBase.UiApplication = uiApp;
            _configurationsUiControl = configurationsUiControl;
            _cbCategories = _configurationsUiControl.cbCategories;

            // Binding the tab callbacks here, before any view model is built, ensures that
            // GetCurentConfigVM never passes null callbacks.
            _addTabAction = new WeakAction<TreeViewTabProviderWithAddRemove>(AddTab);
            _removeTabAction = new WeakAction<TreeViewTabProviderWithAddRemove>(RemoveTab);
            _canAddTab = new WeakFunc<bool>(CanAddTab);
            _canRemoveTab = new WeakFunc<bool>(CanRemoveTab);

            IsUpdate = isUpdate;
            ElementsForDetailsInsertion = selectedElements;

            // Window events registration
            Window.TreeConfigSaveAsMenuItem.Click += new RoutedEventHandler(btSaveAsA_Click);
            Window.TreeConfigDeleteMenuItem.Click += new RoutedEventHandler(btDelete_Click);
            Window.TreeConfigRenameMenuItem.Click += new RoutedEventHandler(btRename_Click);
            // The Save button and the OK button both go to btSave_Click, so OK saves but does not
            // close the window.
            Window.btSaveA.Click += new RoutedEventHandler(btSave_Click);

            // In update mode the Save As item gets the plain Save As caption; otherwise a Close
            // button is shown.
            if (IsUpdate)
            {
                Window.TreeConfigSaveAsMenuItem.Content = Mui.Localization.GetString("globalCaptionSaveAs");
            }
            else
            {
                Window.buttonCancel.Visibility = Visibility.Visible;
                Window.buttonCancel.Content = Mui.Localization.GetString("globalCaptionClose");
            }

            Window.buttonOk.Click += new RoutedEventHandler(btSave_Click);
            Window.buttonOk.Content = Mui.Localization.GetString("globalCaptionSave");
            Window.assViewConfigGrid.Visibility = System.Windows.Visibility.Visible;

            // The Apply button is added only when the window can stay open while placements are
            // applied.
            if (canBeModless)
            {
                InsertApplyPlacementButton(Window);
            }



        }


        /// <summary>
        /// Each call adds another Click subscription to the create-new item, so calling it twice
        /// would make one click create two configurations. In update mode the OK button is shown
        /// and rename and create-new are disabled.
        /// </summary>
        protected void EnableDisableButtons(bool isOneUpdate)
        {
            Window.TreeConfigCreateNewMenuItem.Visibility = System.Windows.Visibility.Visible;
            Window.TreeConfigCreateNewMenuItem.Click += new RoutedEventHandler(CreateNewConfig);

            if (IsUpdate)
            {
                Window.buttonOk.Visibility = Visibility.Visible;
                Window.TreeConfigRenameMenuItem.IsEnabled = false;
                Window.TreeConfigCreateNewMenuItem.IsEnabled = false;
            }
        }


        /// <summary>
        /// Builds a new view model around the current (or default) configuration, the filter tree
        /// settings, the shared tab callbacks and the update flag.
        /// </summary>
        public DetailsConfigurationTreeWindowVM GetCurentConfigVM()
        {
            return DetailsConfigurationTreeWindowVMFactory.Create(GetCurentConfig(), this._filterTreeNodesSettings,
                this._addTabAction, this._removeTabAction, this._canAddTab, this._canRemoveTab, this.IsUpdate);
        }


        /// <summary>
        /// Runs the same path as the Save button with no sender, then stores the default name. Any
        /// exception is swallowed and the result is true in every case. With the placeholder name
        /// selected, the save opens the Save As dialog.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// The dialog result is set to true before closing, so a ShowDialog caller gets true.
        /// </summary>
        protected void CloseForm()
        {
            Window.SetDialogResult(true);
            Window.Close();
        }

        // get current config from combobox
        public SmartDetailsConfiguration GetCurentConfig(bool returnNullIfNotAvailable = false)
        {
            // Returns the selected configuration. With nothing selected, or if reading the
            // selection throws, it falls back to the default configuration for this manager's
            // type, unless returnNullIfNotAvailable asks for null instead.
            try
            {
                var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;

                if (item != null)
                    return item;

                if (returnNullIfNotAvailable)
                    return null;
            }
            catch
            {
            }

            return SmartDetailsConfigurationMigrator.CreateDefaultConfiguration(this._configType);
        }

        /// <summary>
        /// Duplicates the rule behind the clicked tab as a new tab. The clone gets a unique display
        /// name and is appended to the current configuration's rules. The new tab is added to the
        /// tree node that owns the clicked tab and selected. Any failure is swallowed, so the click
        /// simply does nothing.
        /// </summary>
        public void AddTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                var newItem = rule?.Data as SDRule;

                if (newItem != null)
                {
                    // The rule is deep-copied through XML serialization so the new tab does not
                    // share settings objects with the original.
                    var newRule = ObjectCopier.CloneXML<SDRule>(newItem);

                    if (newRule != null)
                    {
                        var configuration = GetCurentConfig();

                        // For example, when "Beam" and "Beam.3" exist, a copy of "Beam" is named
                        // "Beam.4".
                        newRule.DisplayName = GetNewName(newRule.DisplayName, configuration.Rules.Select(x => x.DisplayName).ToList());

                        configuration.Rules.Add(newRule);

                        var newTab = new PointBasedTabProvider(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab)
                        {
                            Data = newRule,
                            DisplayName = "New Rule",
                            TAG = "PointSideFacesTabNew"
                        };

                        if (newItem.IsSplitRule)
                        {
                            newTab.TAG = "PointSideFacesTabNew";
                        }

                        // The owning node is searched for across the whole tree. If none contains
                        // the clicked tab, the rule is still added to the configuration but no tab
                        // is shown.
                        var existingNode = Window.Nodes.TreeNodes.FindAllExt(x => x.TabsProvider.Contains(rule)).FirstOrDefault();

                        if (existingNode != null)
                        {
                            existingNode?.TabsProvider.Add(newTab);
                            Window.tc.ItemsSource = existingNode.TabsProvider;
                            Window.tc.SelectedItem = newTab;
                        }

                        // These change notifications let controls bound to the clone's connection
                        // type settings re-evaluate.
                        newRule.ConnTypeSettings.OnPropertyChanged("ConnectionType");
                        newRule.ConnTypeSettings.OnPropertyChanged("IsSingleCategoryWithPickableAnyTypes");
                        newRule.ConnTypeSettings.OnPropertyChanged("IsSingleCategoryWithPickableFamilySymbolTypes");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Caps the rule count at 39 for the smart details tool and at 9 for other tools. If the
        /// configuration or its rules are null, the lifted comparison is false and adding is
        /// refused. Only an exception allows adding.
        /// </summary>
        public bool CanAddTab()
        {
            try
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    return GetCurentConfig()?.Rules?.Count < 40;
                }

                return GetCurentConfig()?.Rules?.Count < 10;
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Removes the rule from the current configuration and its tab from the owning node.
        /// Nothing happens when the node has only one tab, so a node never ends up with no tabs.
        /// </summary>
        public void RemoveTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                var item = rule?.Data as SDRule;

                if (item != null)
                {
                    var existingNode = Window.Nodes.TreeNodes.FindAllExt(x => x.TabsProvider.Contains(rule)).FirstOrDefault();

                    if (existingNode != null && existingNode.TabsProvider.Count > 1)
                    {
                        GetCurentConfig().Rules.Remove(item);
                        var index = existingNode.TabsProvider.IndexOf(rule);

                        existingNode.TabsProvider.Remove(rule);

                        Window.tc.ItemsSource = existingNode.TabsProvider;
                        // The tab before the removed one is selected: removing index 2 selects 1,
                        // and removing index 0 selects the tab that has moved into index 0.
                        Window.tc.SelectedIndex = index > 0 ? index - 1 : index;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removal is allowed only while more than one rule exists; null rules or an exception give
        /// false.
        /// </summary>
        public bool CanRemoveTab()
        {
            try
            {
                return GetCurentConfig()?.Rules?.Count > 1;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Builds a "Name.N" name that is one higher than the largest numeric suffix used by
        /// existing names with the same base. Existing names without a suffix count as the base
        /// itself. For example, with "Rule", "Rule.2" and "Rule.5" existing, duplicating "Rule.2"
        /// or "Rule" gives "Rule.6", and a base not found in the list gives "Rule.2". Any exception
        /// returns the input unchanged.
        /// </summary>
        public static string GetNewName(string duplicatedName, List<string> existingNames)
        {
            string retValue = duplicatedName;
            try
            {
                string format = "{0}.{1}";
                List<NameAndSuffix> nameAndSuffixList = new List<NameAndSuffix>();

                // The greedy Name group splits at the last dot followed only by digits, so "A.1.3"
                // gives Name "A.1" and Suffix 3. Because the pattern is anchored at the end, a
                // string has at most one match.
                Regex name_suffix_regex = new Regex(@"(?<Name>.*)\.(?<Suffix>\d+)$");

                foreach (string s in existingNames)
                {
                    MatchCollection matches = name_suffix_regex.Matches(s);

                    foreach (System.Text.RegularExpressions.Match match in matches)
                    {
                        string name = match.Groups["Name"].Value;
                        // A digit run too long for Int32 throws here, and the outer catch then
                        // returns duplicatedName unchanged.
                        Int32 suffix = Int32.Parse(match.Groups["Suffix"].Value);

                        nameAndSuffixList.Add(new NameAndSuffix(name, suffix));
                    }

                    if (matches.Count == 0)
                    {
                        // Int32.MinValue marks a name with no suffix, so it sorts below every real
                        // suffix.
                        nameAndSuffixList.Add(new NameAndSuffix(s, Int32.MinValue));
                    }
                }

                string baseName = duplicatedName;

                foreach (System.Text.RegularExpressions.Match duplicatedMatch in name_suffix_regex.Matches(duplicatedName))
                {
                    baseName = duplicatedMatch.Groups["Name"].Value;
                }

                // The last entry after sorting by suffix is the highest suffix for this base name.
                NameAndSuffix maxSuffixNameObject = nameAndSuffixList.
                    Where(x => x.Name == baseName).
                    OrderBy(x => x.Suffix).
                    LastOrDefault();

                if (maxSuffixNameObject != null)
                {
                    if (maxSuffixNameObject.Suffix != Int32.MinValue)
                    {
                        retValue = string.Format(format, baseName, maxSuffixNameObject.Suffix + 1);
                    }
                    else
                    {
                        // If only the bare base name exists, numbering starts at 2.
                        retValue = string.Format(format, baseName, 2);
                    }
                }
                else
                {
                    retValue = string.Format(format, baseName, 2);
                }
            }
            catch
            {
            }

            return retValue;
        }
        /// <summary>
        /// Adds the Insert, Update or OK button. In update mode the smart details tool shows OK
        /// instead of Update.
        /// </summary>
        protected void InitInsertButton(TreeConfigMainWindow form)
        {
            Button insertButton = new Button();

            if (!IsUpdate)
            {
                insertButton.Content = Mui.Localization.GetString("buttonInsert");
            }
            else
            {
                insertButton.Content = Mui.Localization.GetString("buttonUpdate");

                // for smart details we should call this button OK
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    insertButton.Content = Mui.Localization.GetString("buttonOK");
                }


            }


            insertButton.Name = "buttonInsert";
            insertButton.Click += new RoutedEventHandler(
                _insertButton_Click);
            insertButton.Style = form.FindResource("OkButton") as Style;




            // For smart details the button goes first in the dock panel with the theme's
            // yes-button margin; for other tools it is appended at the end.
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
            {
                insertButton.Margin = (Thickness)Theme.GetResource(ThemeResourceKey.MainWindow_YesButtonMargin);
                form.dockPanel1.Children.Insert(0, insertButton);
            }
            else
            {
                form.dockPanel1.Children.Add(insertButton);
            }



        }

        /// <summary>
        /// Performs insertion with the selected configuration. Every exception is swallowed at
        /// three nested levels, so a failure closes the window without any message.
        /// </summary>
        private void _insertButton_Click(
            object sender, RoutedEventArgs e)
        {
            SmartDetailsConfiguration configuration;

            try
            {
                // The window is closed before the insert; the current tab data context is only
                // checked to be non-null before continuing.
                CloseForm();
                if (Window.GetCurrentTabDataContext() != null)
                {
                    try
                    {
                        configuration = CbConfigs.SelectedItem as SmartDetailsConfiguration;
                        try
                        {
                            // Insert runs inside the global transaction. Its exceptions are
                            // swallowed, so the error log is reset and the transaction committed
                            // even when insertion fails part way.
                            TaskExecutor.Execute(() =>
                            {
                                SmartConnectionsGlobalTransaction.Transaction.Start();

                                try
                                {
                                    Insert(Window,
                                        configuration, ElementsForDetailsInsertion);
                                }
                                catch
                                {
                                }

                                View.SmartDetailsErrorLogItem.SmartDetailsErrorLoger.
                                InitResetLogItems();
                                SmartConnectionsGlobalTransaction.Transaction.Commit();
                            });
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Prepares the configuration and forwards it to DetailsInsertUpdateDelegate, passing
        /// IsUpdate and the delete-and-reinsert action.
        /// </summary>
        protected void Insert(TreeConfigMainWindow form,
           SmartDetailsConfiguration configuration, List<SmartDetailHost> elementsForDetailsInsertion)
        {
            foreach (var r in configuration.GetAllConfigRules())
            {
                // Rules that insert details laid out by gravity point get their Y side offset
                // reset to 0 before insertion.
                if (r.DetailSettings.InsertDetails && r.XAxis.LayoutDirection == LayoutDirection.ByGravityPoint)
                {
                    r.YAxis.YSideOffset = 0;
                }
            }

            // The selected tree node and tab indexes are stored in the configuration so they are
            // saved together with it.
            configuration.SelectedTreeNodeIndex = form.listBox.SelectedIndex;
            configuration.SelectedTabIndex = form.tc.SelectedIndex;

            DetailsInsertUpdateDelegate(uiApplication, elementsForDetailsInsertion, configuration, 
                IsUpdate, true, false,
                InsertAction.DeleteAndReinsert);
        }

        /// <summary>
        /// Rebinds the window to a fresh view model for the current configuration and updates the
        /// dependent controls. Exceptions are swallowed.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                Window.BindCurrentConfig(GetCurentConfigVM());
                ConfigurationChanged(GetCurentConfig());

                var currentConfig = CbConfigs.SelectedItem as SmartDetailsConfiguration;
                // Change notifications for placement type and connection type refresh controls
                // bound to every rule.
                currentConfig?.Rules?.ForEachExt(r => r.OnPropertyChanged("PlacementType"));
                currentConfig?.Rules?.ForEachExt(r => r?.ConnTypeSettings
                    .OnPropertyChanged("ConnectionType"));


                // Delete is enabled only for a configuration that is not predefined, and never in
                // update mode.
                if (currentConfig != null && currentConfig.IsPedefinedConfig)
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    if (IsUpdate)
                    {
                        Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    }
                    else
                    {
                        Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                    }
                }

                // An empty configuration locks the combobox, the configuration manager area and
                // the Save button until a non-empty configuration is shown.
                if (currentConfig?.IsEmptyConfig == true)
                {
                    this.CbConfigs.IsEnabled = false;
                    Window.ConfigurationManagerUi.IsEnabled = false;
                    Window.btSaveA.IsEnabled = false;
                } 
                else
                {
                    this.CbConfigs.IsEnabled = true;
                    Window.ConfigurationManagerUi.IsEnabled = true;
                    Window.btSaveA.IsEnabled = true;
                }

                SetCategoryCombobox(currentConfig);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the configuration's category in the category combobox, or the first entry when
        /// the category is empty. With no configuration, the first entry is selected only if
        /// nothing is selected yet and the list is not empty.
        /// </summary>
        protected virtual void SetCategoryCombobox(SmartDetailsConfiguration config)
        {
            if (config != null)
            {
                if (config.ElementCategory != "")
                {
                    this._cbCategories.SelectedItem = config.ElementCategory;
                }
                else
                {
                    this._cbCategories.SelectedIndex = 0;
                }
            }
            else
            {
                if (this._cbCategories.Items.Count > 0 && this._cbCategories.SelectedIndex == -1)
                {
                    this._cbCategories.SelectedIndex = 0;

                }

            }

        }




        public RelayCommand EditGroupsCommand { get; private set; }

        /// <summary>
        /// Opens the grouping window for the current configuration, then calls the group-settings
        /// hook so derived classes can react to edits.
        /// </summary>
        private void ExecuteEditGroupsCommand(object obj)
        {
            var config = GetCurentConfig();
            DetailsGroupingController.ShowConfigurationWindow(config, this);

            OnConfigurationGroupSettingsChanged(config);
        }

        private bool CanExecuteEditGroupsCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// Empty here; derived classes override it to refresh after group settings change.
        /// </summary>
        protected virtual void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config)
        {
            

        }

        /// <summary>
        /// btGroups must be assigned before this runs, for example by
        /// CreateJoinIntoSystemConfigrationControls; otherwise setting its Command throws.
        /// </summary>
        protected void InitializeCommands()
        {
            this.EditGroupsCommand = new RelayCommand(ExecuteEditGroupsCommand, CanExecuteEditGroupsCommand);

            btGroups.Command = EditGroupsCommand;
        }

        /// <summary>
        /// For the MEP hangers tool only, adds the join-into-system control bound to the current
        /// configuration at the top right of the custom-controls grid. It also takes the grouping
        /// button from the first-row combobox. Exceptions are swallowed.
        /// </summary>
        protected void CreateJoinIntoSystemConfigrationControls()
        {
            try
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())

                {
                    var gridSecondRow = Window.SecondRowGridPlaceholder;
                    var currentConfig = GetCurentConfig();

                    _jointIntoSystemUserControl = new JointIntoSystemUserControl();
                    _jointIntoSystemUserControl.labelSDJoinIntoSystem.Content =
                        Mui.Localization.GetString("labelSDJoinIntoSystem");
                    _jointIntoSystemUserControl.labelMaxGap.Content =
                        Mui.Localization.GetString("labelMaxGap", "Max Gap.");
                    _jointIntoSystemUserControl.DataContext = currentConfig;

                    this._jointIntoSystemUserControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    this._jointIntoSystemUserControl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    Window.gridForCustomControlsAfterMenu.Children.Add(this._jointIntoSystemUserControl);
                    Window.gridForCustomControlsAfterMenu.Margin = new Thickness(0);

                    // The first-row placeholder must already hold at least one child; the grouping
                    // button is taken only when that first child is a ConfigurationGroupCombobox.
                    var firstRowCombobox = Window.FirstRowDockPlaceholder.Children[0] as ConfigurationGroupCombobox;
                    if (firstRowCombobox != null)
                    {
                        this.btGroups = firstRowCombobox.btGrouping;
                    }
                }

            
            }
            catch
            {
            }
        }


        /// <summary>
        /// Keeps the join-into-system control bound to the configuration that RefreshControls just
        /// bound.
        /// </summary>
        private void ConfigurationChanged(SmartDetailsConfiguration config)
        {
            if (_jointIntoSystemUserControl != null)
            {
                _jointIntoSystemUserControl.DataContext = config;
            }
        }



        /// <summary>
        /// Loads the filter tree settings, connects them to this manager's aggregator, and adds the
        /// filter tree control to column 0 of the second row, collapsed. Whatever shows it later
        /// uses the same settings object that GetCurentConfigVM passes on.
        /// </summary>
        protected void CreateFilterTreeViewControls()
        {
            var gridSecondRow = Window.SecondRowGridPlaceholder;

            var configOrNull = this._filterTreeViewModelRepository.Get();

            // Value is read from the repository result without checking it, so the repository must
            // return stored or default settings.
            this._filterTreeNodesSettings = configOrNull.Value;
            this._filterTreeNodesSettings.SetEventAgregator(this._eventAggregator);

            // Change events raised by the settings model come back to
            // FilterSmartDetailsTreeViewModelConfigurationChanged.
            this._eventAggregator
                .GetEvent<FilterSmartDetailsTreeViewModelChangedEvent>()
                .Subscribe(FilterSmartDetailsTreeViewModelConfigurationChanged);

            this._filterTreeViewUserControl = new FilterTreeViewUserControl()
            {
                DataContext = this._filterTreeNodesSettings
            };

            gridSecondRow.Children.Add(this._filterTreeViewUserControl);
            Grid.SetColumn(this._filterTreeViewUserControl, 0);
            this._filterTreeViewUserControl.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Each non-null filter change is saved immediately and the window refreshed, so no
        /// separate save step is needed for filter settings.
        /// </summary>
        private void FilterSmartDetailsTreeViewModelConfigurationChanged(FilterSmartDetailsTreeViewModel config)
        {
            if (config != null)
            {
                this._filterTreeViewModelRepository.Save(config);
                this.RefreshControls();
            }
        }

        /// <summary>
        /// For the wood framing CLT tool, returns root/Elements/unit type. Otherwise it returns the
        /// smart details folder plus the unit type folder, and for splits configurations a further
        /// Splits folder.
        /// </summary>
        public static string GetConfigurationPath(SmartDetailsConfigurationType configType)
        {

            // The root comes from the application data configs root setting, with an empty
            // default.
            if (ConfigAppDomain.IsWoodFramingClt())
            {
                return Path.Combine(
                   ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", ""), "Elements", ConfigAppDomain.GetComponentLibraryUnitType());

            }

            var woodFramingConfigurationPath = GetNewConfigurationPathOfSmartDetails();
            woodFramingConfigurationPath = Path.Combine(woodFramingConfigurationPath, ConfigAppDomain.GetComponentLibraryUnitType());
            if (configType == SmartDetailsConfigurationType.Splits)
            {
                woodFramingConfigurationPath = Path.Combine(woodFramingConfigurationPath,
                    SplitsRepositoryFolderName);
            }

            return woodFramingConfigurationPath;
        }

        /// <summary>
        /// Seeds an empty configuration folder: the component library's
        /// Metric/DefaultConfigurations tree is copied into path/Metric and the Imperial one into
        /// path/Imperial.
        /// </summary>
        private static void CopyDefaultConfigurationFolders(string path)
        {
            var ImperialConfigFolder = Path.Combine(path, "Metric");
            var MetricConfigFolder = Path.Combine(path, "Imperial");

            var basePath = ConfigAppDomain.GetComponentLibaryPath();

            
            InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(basePath,"Metric", "DefaultConfigurations"), ImperialConfigFolder, true);
            InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(basePath,"Imperial", "DefaultConfigurations"), MetricConfigFolder, true);
        }

        /// <summary>
        /// Moves a folder in the older flat layout into Metric and Imperial subfolders. It runs
        /// only when either unit folder is missing. Every file is copied into both, each original
        /// is deleted after its copies, and emptied top-level folders are removed. Failures are
        /// skipped one directory or file at a time.
        /// </summary>
        private static void CreateMetricAndImperialFolderInExistingConfigurationFolder(string path)
        {
            var imperialPath = Path.Combine(path, "Metric");
            var metricPath = Path.Combine(path, "Imperial");

            if (!Directory.Exists(imperialPath) || !Directory.Exists(metricPath))
            {
                Directory.CreateDirectory(imperialPath);
                Directory.CreateDirectory(metricPath);


                //create folders

                foreach (string dirPath in Directory.GetDirectories(path, "*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Unit folders themselves are not mirrored into each other.
                        if (dirPath.EndsWith("Imperial") || dirPath.EndsWith("Metric"))
                        {
                            continue;
                        }
                        // Replacing the root prefix recreates each subdirectory at the same
                        // relative place under both unit folders, for example path/Beams becomes
                        // path/Metric/Beams and path/Imperial/Beams.
                        Directory.CreateDirectory(dirPath.Replace(path, imperialPath));
                        Directory.CreateDirectory(dirPath.Replace(path, metricPath));
                    }
                    catch
                    {
                    }

                }

                //Copy all the files
                foreach (string newPath in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Copies never overwrite. If either copy throws, the delete is not reached
                        // and the original file stays in place.
                        File.Copy(newPath, newPath.Replace(path, imperialPath), false);
                        File.Copy(newPath, newPath.Replace(path, metricPath), false);
                        File.Delete(newPath);
                    }
                    catch
                    {
                    }

                }

                foreach (var subFolders in Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        if (subFolders.EndsWith("Imperial") || subFolders.EndsWith("Metric"))
                        {
                            continue;
                        }
                        // Only files directly inside the folder are checked; a folder with no
                        // files of its own is deleted together with its subfolders.
                        var isEmpty = Directory.GetFiles(subFolders).Length == 0;
                        if (isEmpty)
                        {
                            Directory.Delete(subFolders, true);
                        }

                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Reads the stored smart details path, creating settings if needed, and prepares that
        /// folder.
        /// </summary>
        private static string GetNewConfigurationPathOfSmartDetails()
        {


            ConfigPaths item = ConfigurationPathConfigSmartDetailsControllersFr4d.GetSettings(true);
            string result = item.GetPath();

            // A set but empty folder is seeded with the default unit folders and used as it is.
            // A non-empty folder is migrated and used as it is.
            if (!string.IsNullOrWhiteSpace(result))
            {

                if (InputOutputUtilities.IsDirectoryEmpty(result))
                {
                    CopyDefaultConfigurationFolders(result);
                    return result;
                }
                else
                {
                    CreateMetricAndImperialFolderInExistingConfigurationFolder(result);
                    return result;
                }
            }

            // With no stored path, a default path is computed (and created if missing) and saved
            // back into the settings, so later calls take the branch above.
            var newPath = GetDefaultPathCreateSubdirectories();

            item.SetPath(newPath);

            return newPath;
        }

        /// <summary>
        /// Returns the smart details configurations folder, creating it and seeding the defaults
        /// when it does not exist yet.
        /// </summary>
        public static string GetDefaultPathCreateSubdirectories()
        {
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                // For the wood framing CLT and smart documentation tools, a set framing path takes
                // priority, and the folder is not created here.
                var configPath = FramingConfigurationPathConfigUtils.GetPathSettings();

                if (!string.IsNullOrEmpty(configPath))
                {
                    // The check is a substring match, so a path that already contains the folder
                    // name anywhere is returned as it is.
                    if (configPath.Contains(SmartDetailsConfigurationsFolderName))
                    {
                        return configPath;
                    }
                    else
                    {
                        return Path.Combine(configPath, SmartDetailsConfigurationsFolderName);
                    }
                }
            }

            string pathToConfigs = ConfigurationPathConfigSmartDetailsControllersFr4d.GetInitialPersonalPath();

            ConfigPaths settings = ConfigurationPathConfigSmartDetailsControllersFr4d.GetSettings(false);

            if (settings != null)
            {
                // A configured path replaces the initial personal path. Only a personal path gets
                // the configurations folder name appended.
                ConfigPath configPath = settings.GetConfigPath();

                if (configPath != null)
                {
                    pathToConfigs = configPath.PathText;

                    if (configPath.Type == PathType.Personal)
                    {
                        if (!pathToConfigs.Contains(SmartDetailsConfigurationsFolderName))
                        {
                            pathToConfigs = Path.Combine(pathToConfigs, SmartDetailsConfigurationsFolderName);
                        }
                    }
                }
            }

            try
            {
                // Defaults are copied only into a newly created folder. Failures are swallowed, so
                // the path is returned even if it could not be created.
                if (!Directory.Exists(pathToConfigs))
                {
                    Directory.CreateDirectory(pathToConfigs);
                    CopyDefaultConfigurationFolders(pathToConfigs);
                }
            }
            catch (Exception e)
            {


            }

            return pathToConfigs;
        }
        /// <summary>
        /// Stores the default, then, unless the placeholder entry is selected, takes the category
        /// from the combobox and stores the selected configuration as default before closing.
        /// Exceptions are swallowed and the window then stays open.
        /// </summary>
        protected void buttonOKform_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PersistDefault();

                var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;

                if (item != null && item.ConfigurationName != Mui.Localization.GetString("textboxSelectConfiguration"))
                {
                    SetCategoryFromCategoryCombobox(item);

                    base.DefaultConfigName = item.ConfigurationName;
                    PersistDefault();
                    item.RefreshDetailFamilySymbols();
                }

                CloseForm();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the category combobox's selected value; with no selection the ToString call
        /// throws, and callers swallow it.
        /// </summary>
        protected virtual void SetCategoryFromCategoryCombobox(SmartDetailsConfiguration config)
        {
            config.ElementCategory = this._cbCategories.SelectedValue.ToString();
        }

        /// <summary>
        /// Saves the selected configuration into PathToConfigs followed by the category's
        /// repository folder, then makes it the default. The placeholder entry cannot be saved in
        /// place and opens Save As instead.
        /// </summary>
        protected void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;

                if (item != null)
                {
                    if (item.ConfigurationName != Mui.Localization.GetString("textboxSelectConfiguration"))
                    {
                        SetCategoryFromCategoryCombobox(item);


                        var folderName = SmartDetailsGlobalSettings.
                            ConvertFromCategoryDisplayNameToRepositoryFolderName(item.ElementCategory);
                        // Persist also receives the window's tree nodes; if it reports failure, a
                        // message is shown and the default name is left unchanged.
                        if (!item.Persist(PathToConfigs + "\\" + folderName, "",
                            Window?.Nodes?.TreeNodes))
                        {
                            MessageBox.Show(Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                            return;
                        }

                        base.DefaultConfigName = item.ConfigurationName;
                        PersistDefault();
                        item.RefreshDetailFamilySymbols();
                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the selected configuration's XML file from its category folder, reloads the list
        /// and selects the first entry. Exceptions are swallowed.
        /// </summary>
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;
                if (item != null)
                {
                    var folderName = SmartDetailsGlobalSettings.
                            ConvertFromCategoryDisplayNameToRepositoryFolderName(item.ElementCategory);
                    DeleteRenamingFile(item.ConfigurationName,
                        this.PathToConfigs + "\\" + folderName);
                    Reload();           
                    CbConfigs.SelectedIndex = 0;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the selected configuration under a name asked from the user. It is persisted under
        /// that name, read back from disk, given a new GUID, marked user-defined, passed to the
        /// group manager, persisted again and made the default.
        /// </summary>
        private void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string retVal = null;
                var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;

                if (item != null)
                {
                    GetValue gvForm = new GetValue();
                    gvForm.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    gvForm.labelValue.Content = Mui.Localization.GetString("messageEnterConfigurationName");

                    if (item.ConfigurationName != Mui.Localization.GetString("textboxSelectConfiguration"))
                    {
                        gvForm.tbValue.Text = item.ConfigurationName;
                    }
                    else
                    {
                        gvForm.tbValue.Text = Mui.Localization.GetString("textboxSmartDetailsConfiguration");
                    }

                    gvForm.Owner = Window;
                    gvForm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                    var result = gvForm.ShowDialog();

                    if (result != null && (bool)result)
                    {
                        retVal = gvForm.tbValue.Text.Trim();

                        // The placeholder name is rejected, as is any name FileNameUtils does not
                        // accept; in both cases nothing happens.
                        if (FileNameUtils.IsFileNameValid(retVal, true) && retVal != Mui.Localization.GetString("textboxSelectConfiguration"))
                        {


                            var wasPredefined = item.IsPedefinedConfig;
                            var oldConfigurationName = item.ConfigurationName;

                            // The in-memory item is renamed and marked user-defined so that
                            // Persist writes a new file rather than overwriting the old one.
                            item.ConfigurationName = retVal;
                            var folderName = SmartDetailsGlobalSettings.
                            ConvertFromCategoryDisplayNameToRepositoryFolderName(item.ElementCategory);
                            item.IsPedefinedConfig = false;
                            if (!item.Persist(PathToConfigs + "\\" + folderName, "",
                                Window?.Nodes?.TreeNodes))
                            {
                                MessageBox.Show(Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                            }

                            // Reading the new file back gives a separate object, so the new GUID
                            // and group changes do not touch the item still held by the combobox.
                            var newItem = SmartDetailsConfiguration.Get(retVal, folderName, this._configType);

                            if (newItem != null)
                            {
                                newItem.ConfigurationName = retVal;
                                newItem.GUID = Guid.NewGuid().ToString();
                                newItem.IsPedefinedConfig = false;

                                _filterConfigsByGroupManager.OnConfigurationDuplicated(newItem);

                                newItem.Persist(PathToConfigs + "\\" + folderName, "",
                                    Window?.Nodes?.TreeNodes);

                                base.DefaultConfigName = retVal;

                                PersistDefault();
                            }

                            // Outside update mode the list is reloaded so the copy appears. In
                            // update mode the original item gets its old name and predefined flag
                            // back, so the details being edited keep using it.
                            if (!IsUpdate)
                            {
                                Reload(false);
                                RefreshControls();
                            }
                            else
                            {
                                item.IsPedefinedConfig = wasPredefined;                               
                                item.ConfigurationName = oldConfigurationName;
                                item.RefreshDetailFamilySymbols();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames the selected configuration's file. Unlike the other handlers, exceptions from
        /// here are not caught.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var item = CbConfigs.SelectedItem as SmartDetailsConfiguration;

            if (item != null)
            {
                GetValue form =
                    new GetValue
                    {
                        Title = Window.TreeConfigRenameMenuItem
                        .Content.ToString()
                    };

                form.labelValue.Content = Mui.Localization.GetString("messageEnterConfigurationName");
                form.tbValue.Text = item.ConfigurationName;

                form.Owner = Window;
                form.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                var result = form.ShowDialog();

                // The folder is resolved from the category before the dialog result is checked,
                // the same way the save and delete paths resolve it.
                var folderName = SmartDetailsGlobalSettings
                    .ConvertFromCategoryDisplayNameToRepositoryFolderName(item.ElementCategory);

                if (result != null && (bool)result)
                {
                    var name = form.tbValue.Text.Trim();

                    // Unlike Save As, rename does not reject the "select configuration"
                    // placeholder name. A name whose file already exists in the folder is rejected.
                    if (FileNameUtils.IsFileNameValid(name, true) &&
                        (string.Equals(name, item.ConfigurationName, StringComparison.OrdinalIgnoreCase) ||
                         !File.Exists(Path.Combine(this.PathToConfigs + "\\" + folderName, name) + ".xml")))
                    {
                        // The config is persisted under its new name first, and the old file is
                        // removed only after that save succeeded. If the name is unchanged, the
                        // file is simply rewritten.
                        var oldName = item.ConfigurationName;

                        item.ConfigurationName = name;

                        if (!item.Persist(PathToConfigs + "\\" + folderName, "", Window?.Nodes?.TreeNodes))
                        {
                            item.ConfigurationName = oldName;
                            MessageBox.Show(Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                            return;
                        }
                        if (!string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteRenamingFile(oldName, this.PathToConfigs + "\\" + folderName);
                        }

                        base.DefaultConfigName = name;
                        PersistDefault();

                        item.RefreshDetailFamilySymbols();

                        // Raising ConfigurationName lets the combobox show the new name without a
                        // reload.
                        item.OnPropertyChanged("ConfigurationName");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes path/fileName.xml; exceptions are swallowed, so a missing file is not reported.
        /// </summary>
        private void DeleteRenamingFile(string fileName, string path)
        {
            try
            {
                string filePath = Path.Combine(path, fileName) + ".xml";
                ApplicationData.DeleteFileByFullPath(filePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empty here; derived classes reload CbConfigs. Delete and Save As call it.
        /// </summary>
        protected virtual void Reload(bool refreshForm = true)
        {

        }

        /// <summary>
        /// Empty here; derived classes store DefaultConfigName. Save, Save As, Rename and OK call
        /// it.
        /// </summary>
        protected virtual void PersistDefault()
        {

        }

        // --- custom configuration start

        private void CreateNewConfig(object sender, RoutedEventArgs e)
        {
            // Creates a default configuration, gives it a unique name, adds it to the combobox
            // list and selects it; nothing is written to disk until it is saved.
            const string newConfigBaseName = "New config";

            var newConfig = SmartDetailsConfiguration.GetDefaultConfiguration(this._configType, newConfigBaseName);

            newConfig.IsPedefinedConfig = false;

            int i = 1;
            var newConfigName = newConfig.ConfigurationName;

            // The names are sorted, so one pass is enough to step past earlier numbered copies.
            // For example, with "New config" and "New config (1)" present, the first match gives
            // "New config (1)" and the second gives "New config (2)".
            foreach (var name in CbConfigs.Items.Cast<SmartDetailsConfiguration>().Select(c => c.ConfigurationName).OrderBy(n => n))

            {
                if (name == newConfigName)
                {
                    newConfigName = string.Format("{0} ({1})", newConfig.ConfigurationName, i);
                    i++;
                }
            }

            newConfig.ConfigurationName = newConfigName;
            newConfig.ElementCategory = this.GetNewConfigElementCategory();

            _filterConfigsByGroupManager.OnCreateNewConfiguration(newConfig);

            // A new list is assigned rather than added to, so the combobox sees a changed
            // ItemsSource; ItemsSource must already hold a non-null sequence of configurations.
            var newConfigs = new List<SmartDetailsConfiguration>((IEnumerable<SmartDetailsConfiguration>)CbConfigs.ItemsSource);
            newConfigs.Add(newConfig);

            CbConfigs.ItemsSource = newConfigs;
            CbConfigs.SelectedIndex = newConfigs.Count - 1;
        }

        /// <summary>
        /// A new configuration takes the category of the first listed configuration, or the current
        /// group's name when the list is empty.
        /// </summary>
        protected string GetNewConfigElementCategory()
        {
            if (this.CbConfigs.Items.Count > 0)
            {
                return this.CbConfigs.Items.Cast<SmartDetailsConfiguration>().ToList().First().ElementCategory;
            }
            else
            {
                return this._filterConfigsByGroupManager.CurrentGroup.Name;
            }
        }
        // --- custom configuration end


        protected void InsertApplyPlacementButton(TreeConfigMainWindow form)
        {
            // Shows the Apply button, which runs InsertByCurrentConfiguration while the window
            // stays open.
            form.buttonActionByConfig.Visibility = System.Windows.Visibility.Visible;
            form.buttonActionByConfig.Content = Mui.Localization.GetString("globalCaptionApply");

            form.buttonActionByConfig.Click += new RoutedEventHandler(
                InsertByCurrentConfiguration);
        }

        /// <summary>
        /// Applies the current configuration without closing the window. Hosts are taken from the
        /// valid elements or a prompt, details are inserted in the global transaction, and the
        /// window is shown again. With no configuration selected, nothing happens.
        /// </summary>
        private void InsertByCurrentConfiguration(
            object sender, RoutedEventArgs arg)
        {
            SmartDetailsConfiguration config;

            try
            {
                config = GetCurentConfig(returnNullIfNotAvailable: true);

                if (config != null)
                {

                    // The window is hidden so the user can pick elements in the model if a prompt
                    // is needed.
                    Window.Hide();
                    try
                    {
                        this.TaskExecutor.Execute(() =>
                        {
                            // Only elements that match the configuration's category and also pass
                            // the smart details filter are accepted. Linked elements are included
                            // when placement on them is supported.
                            var filter = new LogicalAndSelectionFilter

                            (new ElementCategoryFilter(
                                config.GetBuiltInCategoryOfConfiguration(),
                                    uiApplication.ActiveUIDocument.Document,
                                    SmartDetailsLinkedElementManager.IsPlacementOnLinkedElementsSupported()),

                                new EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.
                                SelectionFilters.SmartDetailsSelectionFilter(uiApplication.ActiveUIDocument.Document));

                            List<SmartDetailHost> selectedElements;
                            

                            // When the MEP hangers tool edits existing details and hosts were
                            // passed in, those hosts are reused without filtering.
                            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() && IsUpdate &&
                                ElementsForDetailsInsertion.Count > 0)
                            {
                                selectedElements = ElementsForDetailsInsertion;
                            }
                            else
                            {
                                selectedElements = DetailsSelectionUtils.FilterOutCopiedElementsAndRemoveInsertedEntity(
                                    DetailsSelectionUtils.GetValidElementsForInserting(uiApplication)).Where(x => filter.AllowElement(x.Host.Instance)).ToList();
                            }

                            // With nothing valid, the user is prompted to select hosts. Host
                            // entities are created or fetched inside their own transaction, which
                            // commits before the insert transaction starts.
                            if (!selectedElements.Any())
                            {
                                SmartConnectionsGlobalTransaction.Transaction.Start();
                                selectedElements =
                               DetailsSelectionUtils.FilterOutCopiedElementsAndRemoveInsertedEntity(
                                   DetailsSelectionUtils.GetInsertedOrNewSmartDetailHostsFromElements(
                                       DetailsSelectionUtils.GetSelectedHostElementsOrPrompt
                                       (
                                           uiApplication.ActiveUIDocument,
                                           false,
                                           filter,
                                           config.GetConfigType()), uiApplication.ActiveUIDocument.Document));

                                SmartConnectionsGlobalTransaction.Transaction.Commit();
                            }

                            // If the prompt also returns nothing, no insert or refresh is done and
                            // the window is simply shown again.
                            if (selectedElements.Any())
                            {
                                SmartConnectionsGlobalTransaction.Transaction.Start();
                                try
                                {
                                    Insert(Window,
                                        config, selectedElements);
                                }
                                catch
                                {
                                }

                                View.SmartDetailsErrorLogItem.SmartDetailsErrorLoger.
                                InitResetLogItems();

                                try
                                {
                                    // Only the passed-in hosts whose element ids were just
                                    // processed are refreshed. A failure here is swallowed, so the
                                    // transaction is still committed.
                                    ElementsForDetailsInsertion.FindAll(e => selectedElements.
                                    Any(s => e.Host.Instance.Id == s.Host.Instance.Id)).
                                        ForEachExt(h => h.Refresh());
                                }
                                catch
                                {
                                }
                                SmartConnectionsGlobalTransaction.Transaction.Commit();
                            }

                            Window.Show();
                        });
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }



        /// <summary>
        /// Holds a name split into base name and numeric suffix for GetNewName; Int32.MinValue
        /// stands for a name with no suffix.
        /// </summary>
        private class NameAndSuffix
        {
            public string Name
            {
                get; set;
            }

            public int Suffix
            {
                get; set;
            }

            public NameAndSuffix(string name, int suffix)
            {
                this.Name = name;
                this.Suffix = suffix;
            }
        }
    }
}
