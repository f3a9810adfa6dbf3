/*
 * Drives the tagging-rule tree window. When a tagging configuration changes, it rebuilds one tree
 * node per group of tagging rules and binds the window's list box selection to SelectedRule. Each
 * non-null selection stores the rule and raises PropertyChanged, which publishes
 * TaggingRuleChangeEvent through the handler from InitializeHandlers. It then refreshes the node's
 * nested tabs and their event subscriptions, pushes filter parameters into the common settings,
 * and recolours the node. Through the shared event aggregator, the class publishes tree-change and
 * rule-order events after a rebuild and whenever nodes are added to the tree.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Common.Filtering.Interfaces;
using System.Collections.Specialized;
using EltaTo.ElementUtils;
using EltaTo.CollectionExtensions;
using System.Windows.Threading;

namespace EltaTo.Revit.SmartTags.TreeView
{
    public class TaggingTreeViewModel :
    ViewModelFirstBase<CommonControls.UI.TreeConfiguration.TreeConfigMainWindow>
    {

        /// <summary>
        /// Builds a node's tab providers: the flag passed to CreateTabProviders is false when nodes
        /// are first built and true when ReorderTabProviders rebuilds the selected node's tabs.
        /// </summary>
        private readonly TaggingTreeViewTabProviderFactory _treeViewTabProviderFactory;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Backing field for SelectedRule; the setter never writes null here, so it keeps the last
        /// non-null selection.
        /// </summary>
        private TreeViewNodeProvider _selectedRule;
        /// <summary>
        /// Chooses each node's ImageResourceName from the first rule of its group.
        /// </summary>
        private readonly IValueProvider<IRuleTaggingMeasure, string> _imagePathProvider;

        /// <summary>
        /// Document active when the model was constructed; used only to look up tag family symbols
        /// in UpdateTreeNodes.
        /// </summary>
        private Document _doc;

        public TaggingTreeViewModel(CommonControls.UI.TreeConfiguration.TreeConfigMainWindow view, IEventAggregator eventAggregator,
            UIApplication uiApp) : base(view)
        {
            _doc = uiApp.ActiveUIDocument.Document;
            _treeViewTabProviderFactory = new TaggingTreeViewTabProviderFactory();
            _eventAggregator = eventAggregator;
            this._imagePathProvider = new TaggingRuleNodeImagePathProvider();
            // Runs last so that the event aggregator and factory it relies on are already
            // assigned.
            this.Initialize();
        }

        public TreeViewNodeProvider SelectedRule
        {
            get => _selectedRule;
            set
            {
                // A null value from the list box is ignored, so the previous rule and its tabs
                // stay as they were.
                if (value != null)
                {
                    _selectedRule = value;
                    // The InitializeHandlers handler publishes TaggingRuleChangeEvent here, before
                    // the nested tabs, filters and colour below are refreshed.
                    this.OnPropertyChanged("SelectedRule");
                    RebindNestedTabColor(_selectedRule);
                    SetTaggingRuleFilterParameters();
                    (_selectedRule.Data as TaggingRuleWrapper).SetTreeViewNodeColor();

                }
            }
        }

        /// <summary>
        /// The category comes from the rule unless the filter category combo box exists, in which
        /// case its current item wins. Filter parameters are reloaded only when that combo box is
        /// missing or offers at most one item.
        /// </summary>
        private void SetTaggingRuleFilterParameters()
        {
            var taggingRule = (_selectedRule.Data as TaggingRuleWrapper).Model;
            long category = taggingRule.Category;

            if (taggingRule.CommonSettings.FilterParametersCategoryComboboxVm != null)
            {
                category = (long)taggingRule.CommonSettings.FilterParametersCategoryComboboxVm.CurrentItem;
            }

            if (taggingRule.CommonSettings.FilterParametersCategoryComboboxVm == null ||
                taggingRule.CommonSettings.FilterParametersCategoryComboboxVm.AvailableItems.Count <= 1)
            {
                var filterParameters =
                    SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory(category);

                // Only the first child of each nested tab is checked: if it holds CommonSettings
                // it receives the filters, and either way the inner loop stops after it.
                foreach (var item in _selectedRule.TabsProvider)
                {
                    if (item.Data is TaggingTreeViewTabProviderFactory.NestedTreeViewTabModel)
                    {
                        foreach (var taggingTreeViewTabViewModel in (TaggingTreeViewTabProviderFactory
                                     .NestedTreeViewTabModel)item.Data)
                        {
                            if (!(taggingTreeViewTabViewModel.Data is CommonSettings commonSettings))
                            {
                                break;
                            }

                            commonSettings.SetAvailableFilters(filterParameters);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls TaggingSettingChanged on each nested tab and subscribes that handler once to
        /// TaggingTab123SettingChanged on each TaggingDetails child's event aggregator. Uses
        /// SelectedRule when no node is passed, and does nothing unless the node's first tab is a
        /// nested tab.
        /// </summary>
        public void RebindNestedTabColor(TreeViewNodeProvider selectedRule = null)
        {
            // Any exception is swallowed, including the one raised when TabsProvider is empty and
            // FirstOrDefault returns null before .Data is read.
            try
            {
                selectedRule = selectedRule ?? SelectedRule;
                if (selectedRule?.TabsProvider?.FirstOrDefault().Data is TaggingTreeViewTabProviderFactory
                        .NestedTreeViewTabModel)
                {
                    foreach (var item in selectedRule.TabsProvider)
                    {
                        if (item.Data is TaggingTreeViewTabProviderFactory.NestedTreeViewTabModel)
                        {
                            var nestedTab =
                                item.Data as
                                    TaggingTreeViewTabProviderFactory
                                    .NestedTreeViewTabModel;
                            nestedTab.TaggingSettingChanged();

                            foreach (TaggingTreeViewTabViewModel taggingTreeViewTabViewModel in nestedTab)
                            {
                                if (taggingTreeViewTabViewModel.Data is TaggingDetails details)
                                {
                                    // Unsubscribing first stops repeated selections of the same
                                    // node from stacking duplicate subscriptions.
                                    details.EventAggregator.GetEvent<TaggingTab123SettingChanged>().Unsubscribe(nestedTab.TaggingSettingChanged);
                                    details.EventAggregator.GetEvent<TaggingTab123SettingChanged>().Subscribe(nestedTab.TaggingSettingChanged);
                                }
                            }


                        }
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Casts the selected node's Data, so it needs a node to be selected.
        /// </summary>
        public TaggingRuleWrapper SelectedTaggingRule => (TaggingRuleWrapper)SelectedRule.Data;

        /// <summary>
        /// UpdateTreeNodes replaces the TreeNodes collection as a whole rather than editing it.
        /// </summary>
        public TreeWindowVM TreeNodeViewModel { get; private set; }

        /// <summary>
        /// Handles TaggingConfigurationChangeEvent. It rebuilds the nodes, stores the configuration
        /// ID in SmartTagsCreator and announces the rebuild, then publishes the rule order; any
        /// failure in that last step is swallowed.
        /// </summary>
        private void ChangeTaggingRule(TaggingConfigurationWrapper taggingConfiguration)
        {
            UpdateTreeNodes(taggingConfiguration.Model);
           
            SmartTagsCreator.LastSelectedTaggingConfigGuid = taggingConfiguration.ID;
            _eventAggregator.GetEvent<TreeNodesChangeEvent>().Publish();
            
            try
            {
                var ruleList = this.GetTaggingRulesFromTreeNodes();
                _eventAggregator.GetEvent<TaggingRulesOrderChangeEvent>().Publish(ruleList);
            }
            catch { }
        }

        /// <summary>
        /// Flattens the tree into each tab's Rule, node by node, then tab by tab. The query is
        /// deferred, so it reflects the tree when a subscriber enumerates it.
        /// </summary>
        private IEnumerable<TaggingRule> GetTaggingRulesFromTreeNodes()
        {
            return TreeNodeViewModel.TreeNodes.SelectMany(node =>
                node.TabsProvider.Select(tp => (tp as TaggingTreeViewTabViewModel).Rule));
        }

        /// <summary>
        /// Detaches the order handler while the new collection is built and attaches it to the new
        /// collection. Assigning a new collection raises no Add on it, so callers publish the rule
        /// order themselves, as ChangeTaggingRule does.
        /// </summary>
        public void UpdateTreeNodes(TaggingConfiguration configuration)
        {
            TreeNodeViewModel.TreeNodes.CollectionChanged -= TreeNodeOrderChanged;
            var ruleTabProviders = new List<TreeViewNodeProvider>();
            var cashedTagFamilySymbols = new Dictionary<string, FamilySymbol>();
            configuration.TaggingRules.ForEachExt(x =>
            {
                // Tag types are set only for a rule whose first detail with a GUID other than "-1"
                // names a tag family symbol found in the document.
                var taggingDetails =
                    x.TaggingDetails.FirstOrDefault(y => y.TaggingTemplate.TaggingGUID.GUID != "-1");
                if (taggingDetails != null && IndependentTagUtils.FindTagFamilySymbol(cashedTagFamilySymbols,  _doc,
                   taggingDetails.TaggingTemplate.TaggingGUID.GUID, null) != null)
                {
                    x.SetTagTypes();
                }  
            });
            
            // Rules whose Category and GroupId, joined as text, match form one node. For example,
            // rules with Category 3 and GroupId 0, 3 and 0, and 3 and 1 give keys "30" and "31",
            // so two nodes. GroupBy is deferred, so the groups are formed in the foreach, after
            // SetDefaultRuleTabNames.
            var taggingRuleGroups = configuration.TaggingRules.GroupBy(x => x.Category.ToString() + x.GroupId.ToString());
            configuration.SetDefaultRuleTabNames();
            foreach (var taggingRuleGroup in taggingRuleGroups)
            {
                var ruleTabProvider = CreateTabProvider(taggingRuleGroup);
                ruleTabProviders.Add(ruleTabProvider);
            }

            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>(ruleTabProviders);
            TreeNodeViewModel.TreeNodes.CollectionChanged += TreeNodeOrderChanged;
        }

        /// <summary>
        /// The node's name and image come from the group's first rule and its tabs from the
        /// factory; its Data wraps every rule in the group. GroupBy never yields an empty group, so
        /// a first rule always exists.
        /// </summary>
        private TreeViewNodeProvider CreateTabProvider(IEnumerable<TaggingRule> rules)
        {
            IRuleTaggingMeasure tagRule = rules.FirstOrDefault();
            ObservableCollectionEx<ITreeViewTabProvider> tabs =
                new ObservableCollectionEx<ITreeViewTabProvider>(
                    _treeViewTabProviderFactory.CreateTabProviders(rules, false));


            var taggingRuleWrapper = new TaggingRuleWrapper(rules.ToList());
            return new TreeViewNodeProvider(rules.FirstOrDefault().Name, tabs, "")
            {
                Data = taggingRuleWrapper, ShowNotificationCircle = false,
                ImageResourceName = this._imagePathProvider.Provide(tagRule)
            };
        }

        /// <summary>
        /// Rebuilds the selected node's tabs and copies them into the existing TabsProvider
        /// collection, keeping the bound instance; tabs before startFrom (by default the first) are
        /// untouched. For example, with 5 current tabs, 3 new ones and startFrom 1, indexes 1 and 2
        /// are replaced, then 4 and 3 are removed, leaving 3.
        /// </summary>
        public void ReorderTabProviders(int startFrom = 1)
        {
            ObservableCollectionEx<ITreeViewTabProvider> tabProviders
                = new ObservableCollectionEx<ITreeViewTabProvider>(
                    _treeViewTabProviderFactory.CreateTabProviders(SelectedTaggingRule.GetRules(), true));

            for (int i = startFrom; i < tabProviders.Count; i++)
            {
                if (SelectedRule.TabsProvider.Count > i)
                {
                    SelectedRule.TabsProvider[i] = tabProviders[i];
                }
                else
                {
                    SelectedRule.TabsProvider.Add(tabProviders[i]);
                }
            }

            if (tabProviders.Count < SelectedRule.TabsProvider.Count)
            {
                // Removing from the end keeps the indexes still to visit valid.
                for (int i = SelectedRule.TabsProvider.Count - 1; i >= tabProviders.Count; i--)
                {
                    SelectedRule.TabsProvider.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only Add changes publish the new rule order; Remove, Move, Replace and Reset publish
        /// nothing.
        /// </summary>
        private void TreeNodeOrderChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var orderedRulesList = this.GetTaggingRulesFromTreeNodes();
                _eventAggregator.GetEvent<TaggingRulesOrderChangeEvent>().Publish(orderedRulesList);
            }
        }

        /// <summary>
        /// The PropertyChanged handler is installed before the binding that can push a selection
        /// into SelectedRule.
        /// </summary>
        private void Initialize()
        {
            this.SubscribeEvents();
            this.InitializeHandlers();
            this.InitializeTreeNodes();
            this.InitializeView();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<TaggingConfigurationChangeEvent>().Subscribe(this.ChangeTaggingRule);
        }

        private void InitializeHandlers()
        {
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedRule) && SelectedRule != null)
                {
                    _eventAggregator.GetEvent<TaggingRuleChangeEvent>().Publish(SelectedTaggingRule);
                }
            };
        }
        
        private void InitializeTreeNodes()
        {
            // The node list stays empty until the first configuration change event fills it.
            TreeNodeViewModel = new TreeWindowVM(null);
            TreeNodeViewModel.TreeNodes = new ObservableCollectionEx<TreeViewNodeProvider>();
        }

        private void InitializeView()
        {
            // SelectedItem binds two-way by default, so picking an item in the list box calls the
            // SelectedRule setter.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = this;
            binding.Path = new System.Windows.PropertyPath("SelectedRule");
            BindingOperations.SetBinding
            (
                View.listBox,
                Selector.SelectedItemProperty,
                binding
            );
        }
    }
}
