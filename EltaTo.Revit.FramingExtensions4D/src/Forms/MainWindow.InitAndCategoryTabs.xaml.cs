/*
 * Sets up the framing configuration window and fills its tab control from the entry picked in the
 * left-hand list. Each Init overload builds a DefaultFrameInfoWPF for one kind of element and
 * binds DataContext to its TreeTabs; most then select the first entry and collapse the list so
 * only the tabs remain. The opening-configuration Init sets WPF.CC, so it needs a WPF from an
 * earlier Init, and its event subscription is undone in OnWindowClosing. On each list selection,
 * ListBox_SelectionChanged rebuilds tc.ItemsSource, with separate paths for common framing
 * settings, assembly views, opening-width tabs and noggings, and SetStyle picks the tab control
 * style.
 */
using Ac.Gui.Controls;
using Ac.Mui;
using Ac.Wpf;
using Ac.Wpf.Controls;
using Ac.Wpf.Controls.Validation;
using EltaTo.CollectionExtensions;
using EltaTo.CompoundStructureExtensions;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Selector = System.Windows.Controls.Primitives.Selector;
using ListBox = System.Windows.Controls.ListBox;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using Button = System.Windows.Controls.Button;
using Window = System.Windows.Window;
using TextBox = System.Windows.Controls.TextBox;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBox = System.Windows.MessageBox;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        #region CaptionTabElement
        /// <summary>
        /// Loads _markConf for the frame's configuration type, which SetMarkingParams later reads.
        /// Setting SelectedIndex last, after DataContext, lets the selection logic below fill the
        /// tab control for the first entry.
        /// </summary>
        public void Init(TotalFrame frame, Document doc, int mode, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            _markConf = MarkConfig.GetConfig(frame.GetConfigurationType());
            InitDocumentAndBeams(doc, beamCache, globalDetails);
            WPF = new DefaultFrameInfoWPF(frame, doc, mode, beamCache, globalDetails, this, _ft);
            _ConfigController = new ModificationConfigController(this, frame);
            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Needs WPF from an earlier Init, because it only sets WPF.CC and does not create WPF. The
        /// subscription made here is removed in OnWindowClosing. Without that, the event aggregator
        /// could keep calling UpdateCustomFramingJoins after the window closes.
        /// </summary>
        public void Init(FrameConfigurationData confData, FrameConfigurationInfo config, Document doc,
            BeamTypesCahce beamCache, string activateConfguration, StructuralMaterialType mt)
        {
            OpeningConfData = confData;

            // StudBlock stays null when no configuration info is passed, so readers of StudBlock
            // must allow for null.
            StudBlock = config != null ? config.GetStudBlock() : null;

            // Passes the window's own _globalDetails as the global details, since this overload
            // takes no separate global cache.
            InitDocumentAndBeams(doc, beamCache, _globalDetails);
            OpeningConfigOrJoinedOpeningConfigController = new FrameInfoOpeningConfigManager(confData, config, this,
                doc, activateConfguration, mt, _globalBeams);

            WPF.CC = OpeningConfigOrJoinedOpeningConfigController;
            EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>()
                .Subscribe(UpdateCustomFramingJoins);
        }

        /// <summary>
        ///     T-JION
        /// </summary>
        public void Init(TJoinInfo tJoinInfo, TotalFrame totalWallFrame, Document doc, int mode,
            BeamTypesCahce beamCache)
        {
            // Sets ProjectDocument directly instead of calling InitDocumentAndBeams. The tree
            // stays visible, with the first column fixed at 175 units.
            ProjectDocument = doc;

            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            WPF = new DefaultFrameInfoWPF(tJoinInfo, totalWallFrame, doc, mode, this, beamCache, _ft);
            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
            grid.ColumnDefinitions[0].Width = new GridLength(175);
        }

        /// <summary>
        /// Same pattern as the other single-element overloads: build the view model, bind its tabs,
        /// then show only the first entry's tabs without the tree.
        /// </summary>
        public void Init(AdditionalVerticalInfo additionalVerticalElementInfo, TotalFrame totalWallFrame, Document doc,
            int mode, BeamTypesCahce beamCache, bool isModify, AdditionalElementType additionalElementType, bool showSelectStartOffsetElementButton = false)
        {
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(additionalVerticalElementInfo, totalWallFrame, doc, mode, this, beamCache, _ft,
                isModify, additionalElementType, showSelectStartOffsetElementButton);
            DataContext = WPF.TreeTabs;

            HideTreeViewAndSetFirstSelected();
        }

        /// <summary>
        /// The first entry is selected before the list is hidden, so the tab control is already
        /// filled when the tree disappears.
        /// </summary>
        public void HideTreeViewAndSetFirstSelected()
        {
            listBox.SelectedIndex = 0;
            HideTreeView();
        }

        /// <summary>
        /// Hidden keeps an element's layout space, so both leading column widths are also set to 0
        /// to give the tab area the full window. Disabling the splitter stops the user from
        /// dragging the columns back open.
        /// </summary>
        public void HideTreeView()
        {
            listBox.Visibility = Visibility.Hidden;
            gridSplitter.Visibility = Visibility.Hidden;
            grid.ColumnDefinitions[0].Width = new GridLength(0);
            grid.ColumnDefinitions[1].Width = new GridLength(0);
            gridSplitter.IsEnabled = false;
        }

        /// <summary>
        /// Any exception is swallowed, so if one control throws, the ones after it stay visible and
        /// no error is reported.
        /// </summary>
        public void HideConfigurationButtons()
        {
            try
            {
                DeleteMenuItem.Visibility = Visibility.Hidden;
                btDelete.Visibility = Visibility.Hidden;
                btRename.Visibility = Visibility.Hidden;
                RenameMenuItem.Visibility = Visibility.Hidden;
                btSave.Visibility = Visibility.Hidden;
                btSaveA.Visibility = Visibility.Hidden;
                btSaveAs.Visibility = Visibility.Hidden;
                SaveAsMenuItem.Visibility = Visibility.Hidden;
                MoreOptionsMenuMain.Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides both the material type combo box and its label, so no unlabeled control is left
        /// behind.
        /// </summary>
        public void HideMaterialClass()
        {
            cbMaterialType.Visibility = Visibility.Hidden;
            labelMaterialType.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Like the vertical overload, but FormShowReason decides how the view model is set up, and
        /// the tree is hidden.
        /// </summary>
        public void Init(AdditionalElementCreateData additionalElementInfo, TotalFrame totalWallFrame,
        Document doc, int mode, BeamTypesCahce beamCache, FormShowReason formShowReason)
        {
            _markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType());
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(additionalElementInfo, totalWallFrame, doc, mode, this, beamCache, _ft,
                formShowReason);
            DataContext = WPF.TreeTabs;

            HideTreeViewAndSetFirstSelected();
        }
        /// <summary>
        /// The out argument returns the AdditionalVerticalBlockVm built inside DefaultFrameInfoWPF,
        /// so the caller can read the edited settings. Unlike several other overloads, _markConf is
        /// not loaded here.
        /// </summary>
        public void Init(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, int mode,
            BeamTypesCahce beamCache, StructuralMaterialType mt, string tabCaption, out AdditionalVerticalBlockVm splitStudSettingsVm)
        {
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(settings, frame, doc, mode, this,
                beamCache, _ft, mt, tabCaption, out splitStudSettingsVm);
            DataContext = WPF.TreeTabs;
            HideTreeViewAndSetFirstSelected();
        }
        /// <summary>
        /// Returns the split-stud view model through the out parameter and takes no beam cache. The
        /// tree is hidden after the first entry is selected.
        /// </summary>
        public void Init(StudSplitSettings splitSettings, TotalFrame frame, Document doc, int mode, FormShowReason formShowReason,
            string tabCaption, out SplitStudSettingsVm splitStudSettingsVm)
        {
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(splitSettings, frame, doc, mode, this,
                _ft, formShowReason, tabCaption, out splitStudSettingsVm);
            DataContext = WPF.TreeTabs;
            HideTreeViewAndSetFirstSelected();
        }

        /// <summary>
        /// Brace-group editing: one view model, tree hidden, first entry shown.
        /// </summary>
        public void Init(BraceGroup braceGroup, TotalFrame totalWallFrame, Document doc, int mode, BeamTypesCahce beamCache,
            FormShowReason formShowReason)
        {
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(braceGroup, totalWallFrame, doc, mode, this, beamCache,
                _ft, formShowReason);
            DataContext = WPF.TreeTabs;
            HideTreeViewAndSetFirstSelected();
        }

        /// <summary>
        /// Same flow as the brace-group overload, but with no FormShowReason.
        /// </summary>
        public void Init(BracingInfo bracingInfo, TotalFrame totalWallFrame, Document doc, int mode,
            BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(bracingInfo, totalWallFrame, doc, mode, this, beamCache, _ft);
            DataContext = WPF.TreeTabs;
            HideTreeViewAndSetFirstSelected();
        }

        /// <summary>
        /// Like the T-join overload, this keeps the tree visible at 175 units instead of hiding it.
        /// </summary>
        public void Init(EndFrameSegment endSegment, TotalFrame totalWallFrame, Document doc, int mode,
            BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            WPF = new DefaultFrameInfoWPF(endSegment, totalWallFrame, doc, mode, this, beamCache, _ft);
            DataContext = WPF.TreeTabs;
            listBox.SelectedIndex = 0;
            grid.ColumnDefinitions[0].Width = new GridLength(175);
        }

        #region Window Clossed
        /// <summary>
        /// Runs on every close, not only a missing-types close, and always sets
        /// FromWasClosedByMissingTypesReport to true. It detaches the tab add and remove handlers
        /// and the join-database subscription. Prism's Unsubscribe does nothing when the handler
        /// was never subscribed, as happens when the opening-configuration Init was not used.
        /// </summary>
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FromWasClosedByMissingTypesReport = true;
            tc.AddTabClick -= btAddTab_Click;
            tc.RemoveTabClick -= btDeleteTab_Click;
            EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>()
                .Unsubscribe(UpdateCustomFramingJoins);
        }
        #endregion Window Clossed



        #endregion CaptionTabElement

        #region Hlep to Online

        /// <summary>
        /// Help is always available, whatever is selected.
        /// </summary>
        private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Builds the help address from HelpURl through ConfigAppDomain and opens it with the link
        /// launcher.
        /// </summary>
        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(ConfigAppDomain.GetHelpUrl(HelpURl));
        }
        #endregion

        #region Notch/Slot Marking
        /// <summary>
        /// A plain wrapper with no change notification, so bindings see a new view only if they
        /// re-read MARKS.
        /// </summary>
        public CollectionView MARKS
        {
            get { return _MARKS; }
            set { _MARKS = value; }
        }

        /// <summary>
        /// Creates a new view over the stud mark parameters on each call, so any earlier filter is
        /// dropped. In the concrete tool, entries whose StudsType is disabled for concrete are
        /// filtered out. Items that are not StudMarkParameters, or whose check throws, stay visible
        /// because the lambda falls through to true.
        /// </summary>
        private void SetMarkingParams()
        {
            MARKS = new ListCollectionView(_markConf.StudsMarkParameters);
            if (GLOBAL_STATE.IsConcreteTool())
            {
                MARKS.Filter = x =>
                {
                    try
                    {
                        var item = x as StudMarkParameters;
                        if (item != null && item.StudsType.IsDisabledInConcrete())
                        {
                            return false;
                        }
                    }
                    catch
                    {
                    }
                    return true;
                };
            }
        }
        #endregion Notch/Slot Marking

        #region ListBox and TabControl
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public String CurrentConfigName
        {
            get { return _CurrentConfigName; }
            set
            {
                _CurrentConfigName = value;
                OnPropertyChanged(nameof(CurrentConfigName));
            }
        }

        public String CurrentRangesName
        {
            get { return currentRangesName; }
            set
            {
                currentRangesName = value;
                OnPropertyChanged(nameof(CurrentRangesName));
            }
        }

        /// <summary>
        /// Also notifies the two wall captions and CurrentRangesName, since bindings on those
        /// depend on the current ranges.
        /// </summary>
        public OpeningConfigurationRanges CurrentRanges
        {
            get { return currentRanges; }
            set
            {
                currentRanges = value;
                OnPropertyChanged(nameof(CurrentRanges));
                OnPropertyChanged(nameof(BearingWallsCaption));
                OnPropertyChanged(nameof(NonBearingWallsCaption));
                OnPropertyChanged(nameof(CurrentRangesName));
            }
        }

        /// <summary>
        /// Read-only; it holds the controller created by the frame-based Init and is null for the
        /// other overloads.
        /// </summary>
        public IMultiConfigController ConfigController
        {
            get { return _ConfigController; }
        }

        /// <summary>
        /// Returns false and does nothing when no config manager exists. Otherwise the current
        /// config must be a DefaultWorkShopmanager, or the cast throws. The name shown is taken
        /// before RefreshAssemblyViews runs.
        /// </summary>
        public bool PreviewAssemblyConfig()
        {
            if (_configManager != null)
            {
                var conf = (DefaultWorkShopmanager) _configManager.GetCurentConfig();
                CurrentConfigName = conf.ConfigurationName;
                conf=_configManager.RefreshAssemblyViews();


                _assembySheetConfigItemVM = null;
                // Replaces the sheet view model with one built on a new, empty
                // AssemblyViewSheetConfigItem, then notifies so bound sheet controls pick up the
                // new instance.
                _assembySheetConfigItemVM = new AssemblyViewSheetConfigItemVM(ProjectDocument, new AssemblyViewSheetConfigItem());
                OnPropertyChanged(nameof(AssembySheetConfigItemVM));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Content holds a string key rather than a control. For the truss tool it is
        /// ASSEMBLY_VIEW_TRUSS, but Tag stays ASSEMBLY_VIEWS. The header reads Assembly Views only
        /// for SmartAssemblies and Assembly otherwise.
        /// </summary>
        public TabItem CreateAssemblyViewsTab()
        {
            string tabHeaderCaption = Localization.GetString("globalCaptionAssembly", "Assembly");
            if (AssemblyViewVisibilityConf?.ToolName == "SmartAssemblies")
            {
                tabHeaderCaption = Localization.GetString("globalCaptionAssemblyViews", "Assembly Views");
            }

            TabItem i = new TabItem();
            i.Content = "ASSEMBLY_VIEWS";
            if (AssemblyViewVisibilityConf?.ToolName == "truss")
            {
                i.Content = "ASSEMBLY_VIEW_TRUSS";
            }
            i.Header = tabHeaderCaption;
            i.Tag = "ASSEMBLY_VIEWS";
            return i;
        }
        /// <summary>
        /// Both branches request the same localization key, so the header does not depend on the
        /// tool name.
        /// </summary>
        public TabItem CreateCommmonOptionsTab()
        {
            string tabHeaderCaption = Localization.GetString("globalCaptionCommonOptions", "Common Options");
            if (AssemblyViewVisibilityConf?.ToolName == "SmartAssemblies")
            {
                tabHeaderCaption = Localization.GetString("globalCaptionCommonOptions", "Common Options");
            }

            TabItem i = new TabItem { Content = "COMMON_OPTIONS_VIEW" };
            i.Header = tabHeaderCaption;
            i.Tag = "COMMON_OPTIONS_VIEW";
            return i;
        }
        public TabItem CreateAssemblySheetViewsTab()
        {

            TabItem i = new TabItem { Content = "ASSEMBLY_SHEET_VIEWS" };
            i.Header = Localization.GetString("globalCaptionSheets", "Sheets");
            i.Tag = "ASSEMBLY_SHEET_VIEWS";
            return i;
        }
        public TabItem CreateAssemblyScheduleViewsTab()
        {
            var tabHeaderCaption = Localization.GetString("globalCaptionSchedules", "Schedules");
            TabItem i = new TabItem { Content = "ASSEMBLY_SCHEDULE_VIEWS" };
            i.Header = tabHeaderCaption;
            i.Tag = "ASSEMBLY_SCHEDULE_VIEWS";
            return i;
        }

        /// <summary>
        /// Unlike the other tab builders, no fallback text is passed to Localization.GetString.
        /// </summary>
        public TabItem CreateAssemblyDetailViewsTab()
        {
            var tabHeaderCaption = Localization.GetString("globalCaptionDetailView");
            TabItem i = new TabItem { Content = "ASSEMBLY_DETAIL_VIEWS" };
            i.Header = tabHeaderCaption;
            i.Tag = "ASSEMBLY_DETAIL_VIEWS";
            return i;
        }

        /// <summary>
        /// The header comes from OpeningVmConstants for the tag, and the tag is kept on the item so
        /// the tab can be matched to its opening provider.
        /// </summary>
        public TabItem CreateWindowOpeningWidthTab(string tag)
        {
            TabItem i = new TabItem { Content = "WINDOW_WIDTH" };
            i.Header = OpeningVmConstants.GetOpeningTabCaption(tag);
            i.Tag = tag;
            return i;
        }

        /// <summary>
        /// SelectionChanged bubbles up from inner selectors such as the tab control and combo
        /// boxes, so only events raised by a ListBox are handled. The first matching branch wins:
        /// common framing settings, then assembly views, then opening-width tabs, then the general
        /// path. Any exception is swallowed, which leaves the previous tabs in place.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ListBox)
                {
                    var item = listBox.SelectedItem as NameIRuleParameterProviderExtended;
                    if (item == null)
                    {
                        return;
                    }
                    var ProviderCollection = item.RuleParamProvider;
                    SetStyle(item.TAG);
                    // Providers are kept if visible, or all of them when OPEN_ALL_TREE is set.
                    // MARKS is rebuilt first, so the common settings tab sees the current mark
                    // filter.
                    if (ProviderCollection.Any(x => x is CommonFramingSettingsVM))
                    {
                        CompositeCollection newColl = new CompositeCollection();
                        foreach (var provider in item.RuleParamProvider)
                        {
                            if (provider.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                            {
                                newColl.Add(provider);
                            }
                        }
                        SetMarkingParams();
                        tc.ItemsSource = newColl;
                    }
                    else if (ProviderCollection.Any(x => x is AssemblyViewConfig))
                    {
                        CompositeCollection newColl = new CompositeCollection();

                        newColl.Add(CreateAssemblyViewsTab());

                        if (AssemblyViewVisibilityConf != null)
                        {
                            // For SmartAssemblies with DetailsViewTabVisible false, the tabs come
                            // out as Assembly Views, Schedules, Sheets, Common Options; with it
                            // true, a Detail View tab sits after Assembly Views. Any other tool
                            // gets only the assembly and common tabs.
                            if (AssemblyViewVisibilityConf.ToolName == "SmartAssemblies" ||
                                AssemblyViewVisibilityConf.ToolName == "TrussSmartAssemblies")
                            {
                                if (AssemblyViewVisibilityConf.DetailsViewTabVisible)
                                {
                                    newColl.Add(CreateAssemblyDetailViewsTab());
                                }
                                newColl.Add(CreateAssemblyScheduleViewsTab());
                                newColl.Add(CreateAssemblySheetViewsTab());
                            }
                        }

                        newColl.Add(CreateCommmonOptionsTab());
                        tc.ItemsSource = newColl;

                        // Assembly configuration always hides the tree, and any layout failure
                        // while doing so is ignored.
                        try
                        {
                            HideTreeView();
                        }
                        catch
                        {
                        }
                    }
                    else if (ProviderCollection.Any(x => x is CommWindowWidthTab))
                    {
                        CompositeCollection newColl = new CompositeCollection();
                        // Ranges for this entry are loaded before the tabs are built. Each visible
                        // CommWindowWidthTab is swapped for a TabItem keyed by its TAG, and other
                        // visible providers are added as they are. OPEN_ALL_TREE is not considered
                        // in this branch.
                        InitRanges(item.TAG);
                        foreach (var provider in item.RuleParamProvider)
                        {
                            if (provider is CommWindowWidthTab)
                            {
                                if (provider.IsVisible)
                                {
                                    var tab = CreateWindowOpeningWidthTab(provider.TAG);
                                    newColl.Add(tab);
                                }
                            }
                            else if (provider.IsVisible)
                            {
                                newColl.Add(provider);
                            }
                        }

                        tc.ItemsSource = newColl;
                    }
                    else
                    {
                        var providers_ = item.RuleParamProvider.ToList();

                        // The list is rebuilt only when some provider is hidden. For example,
                        // three providers with one hidden give two tabs, unless OPEN_ALL_TREE
                        // keeps all three.
                        if (providers_.Any(x => !x.IsVisible))
                        {
                            List<IRuleParameterExtendedProvider> list =
                                new List<IRuleParameterExtendedProvider>();
                            foreach (var provider in providers_)
                            {
                                if (provider.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                                {
                                    list.Add(provider);
                                }
                            }

                            providers_ = list;
                        }

                        tc.ItemsSource = providers_;
                        // Only the nogging entries get row drag-and-drop ordering, each through
                        // its own manager. Every other entry has drag-and-drop turned off.
                        if (item.TAG == "VerticalNogging" || item.TAG == "Nogging")
                        {
                            if (item.TAG == "Nogging")
                                WPF?.StandartNoggingsManager?.EnableDisableDragDropOrderingWithRows(tc, true);
                            if (item.TAG == "VerticalNogging")
                                WPF?.VerticalNoggingsManager?.EnableDisableDragDropOrderingWithRows(tc, true);
                            tc.ItemsSource = providers_;
                        }
                        else
                        {
                            NoggingInfoVmsManager.EnableDisableDragDropOrdering(tc, false);
                        }
                    }

                    // Runs after every branch, so leaving a nogging entry, including through the
                    // assembly or opening paths, always turns drag-and-drop ordering off.
                    if (item.TAG != "VerticalNogging" && item.TAG != "Nogging")
                    {
                        NoggingInfoVmsManager.EnableDisableDragDropOrdering(tc, false);
                    }

                    // Always opens the first tab of the new set.
                    tc.SelectedIndex = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Nine tags, covering noggings, details and connections, get the style with add and delete
        /// buttons, and all others get the plain style. FindResource throws if a key is missing,
        /// and when called from the selection handler that exception is swallowed there.
        /// </summary>
        private void SetStyle(string tag)
        {
            if (tag == "Nogging" 
                || tag == "VerticalNogging"
                || tag == "AdditionalDetails"
                || tag == "VerHoleElements"
                || tag == "DetailsOnHorElements"
                || tag == "DetailsOnStud"
                || tag == "TConnection"
                || tag == "VConnection"
                || tag == "LConnection")
            {
                Style style = FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
                tc.Style = style;
            }
            else
            {
                Style style = FindResource("TabControlStyle") as Style;
                tc.Style = style;
            }
        }
        #endregion
    }
}
