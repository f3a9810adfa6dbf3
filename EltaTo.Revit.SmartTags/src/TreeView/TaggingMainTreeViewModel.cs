/*
 * Drives the tagging rule configuration window. On construction it merges the tab templates,
 * subscribes to tree and rule events, and enables drag and drop on the rule list. Showing the
 * window, modeless or modal, first attaches add/remove actions to the tab view models and binds
 * the current tree. Adding or removing a tab edits both the selected configuration's rule list and
 * the selected rule wrapper. It then publishes TaggingRuleChangeEvent, reorders and recolors the
 * tabs, and reattaches the actions. Tabs are counted per Category and GroupId, between
 * MinNumberOfTabs and MaxNumberOfTabs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using GongSolutions.Wpf.DragDrop;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using Ac.Mui;
using DragDrop = GongSolutions.Wpf.DragDrop.DragDrop;

namespace EltaTo.Revit.SmartTags.TreeView;

public class TaggingMainTreeViewModel : ViewModelFirstBase<TreeConfigMainWindow>
{
    /// <summary>
    /// Rules sharing Category and GroupId form one group. AddTab refuses when the group already
    /// holds 15; RemoveTab refuses when it holds only 1.
    /// </summary>
    private const int MaxNumberOfTabs = 15;
    private const int MinNumberOfTabs = 1;
    private TaggingTreeViewModel _treeViewModel;
    private IEventAggregator _eventAggregator;
    private DimTabsDragDrip _tabsDragDrop;
    public TaggingTreeConfigurationSelectionViewModel ConfigurationSelectionViewModel { get; private set; }

    /// <summary>
    /// The same aggregator is given to the drag-drop handler, and Initialize runs last because it
    /// uses View from the base constructor.
    /// </summary>
    public TaggingMainTreeViewModel(TreeConfigMainWindow view,
        EventAggregator eventAggregator, TaggingTreeViewModel treeViewModel, TaggingTreeConfigurationSelectionViewModel crudVM) : base(view)
    {
        _treeViewModel = treeViewModel;
        _eventAggregator = eventAggregator;
        ConfigurationSelectionViewModel = crudVM;
        _tabsDragDrop = new DimTabsDragDrip(treeViewModel, _eventAggregator);
        Initialize();
    }

    /// <summary>
    /// Merges the tab templates dictionary into the window's resources so the window's XAML can
    /// resolve its templates.
    /// </summary>
    private static void InitMyTemplatesUC(TreeConfigMainWindow view)
    {
        var dict = new ResourceDictionary()
        {
            Source = new Uri("pack://application:,,,/EltaTo.Revit.SmartTags;component\\Views\\TabTemplates.xaml", UriKind.RelativeOrAbsolute)
        };
        view.Resources.MergedDictionaries.Add(dict);
    }

    public override bool ShowView()
    {
        UpdateNodes();
        RevitOwnerWindowHandler.SetOwner(View);
        View.Show();
        // Closing the modeless window routes to CloseView(true).
        View.Closed += View_Closed;
        return true;
    }


    private void View_Closed(object sender, EventArgs e)
    {
        CloseView(true);
    }

    /// <summary>
    /// Blocks until the dialog closes, then returns the base class's ShowResult.
    /// </summary>
    public bool ShowViewDialog()
    {
        UpdateNodes();
        RevitOwnerWindowHandler.SetOwner(View);
        View.ShowDialog();
        return ShowResult;
    }

    /// <summary>
    /// Also runs on every TreeNodesChangeEvent, so the tab view models get actions again before the
    /// tree is rebound.
    /// </summary>
    private void UpdateNodes()
    {
        AssignTabAddRemoveActions();
        View.BindCurrentConfig(_treeViewModel.TreeNodeViewModel);
    }

    private void Initialize()
    {
        InitMyTemplatesUC(View);
        SubscribeEvents();
        InitializeView();
    }

    private void InitializeView()
    {
        DragDrop.SetIsDragSource(View.listBox, true);
        DragDrop.SetIsDropTarget(View.listBox, true);
        View.listboxHeader.Text = Localization.GetString("stagsConfigListboxTitle");
        View.listboxHeader.Visibility = Visibility.Visible;
        View.Title = Localization.GetString("stagsConfigTitle");
        // A rule change restyles the tab control; an order change reattaches add/remove actions.
        _eventAggregator.GetEvent<TaggingRuleChangeEvent>().Subscribe(TreeNodeSelectionChanged);
        _eventAggregator.GetEvent<TaggingOrderChangeEvent>().Subscribe(AssignTabAddRemoveActions);

    }

    private void SubscribeEvents()
    {
        _eventAggregator.GetEvent<TreeNodesChangeEvent>().Subscribe(UpdateNodes);
    }

    private void TreeNodeSelectionChanged(TaggingRuleWrapper selectedRule)
    {
        try
        {
            // A null wrapper or an empty rule set leaves the tab control as it is. FindResource
            // throws when a key is missing, and that exception is swallowed.
            if (selectedRule?.GetRules()?.Any() ?? false)
            {
                _treeViewModel.View.tc.Style = _treeViewModel.View.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
                _treeViewModel.View.tc.ItemTemplate = _treeViewModel.View.FindResource("EditableTabHeaderDataTemplate") as DataTemplate; ;
                DragDrop.SetIsDragSource(_treeViewModel.View.tc, true);
                DragDrop.SetIsDropTarget(_treeViewModel.View.tc, true);
                DragDrop.SetDropHandler(_treeViewModel.View.tc, _tabsDragDrop);
            }
        }
        catch { }
    }

    public void AddTab(TaggingRule rule)
    {
        try
        {
            // With 14 matching rules the count is below 15 and a copy is added, making 15; with
            // 15, nothing happens.
            if (ConfigurationSelectionViewModel.SelectedTaggingConfiguration.Model.TaggingRules.Count(x =>
                  x.Category == rule.Category
                  && x.GroupId == rule.GroupId) < MaxNumberOfTabs)
            {
                // A null copy skips the whole add.
                var clonedRule = ObjectCopier.CloneXML(rule);
                if (clonedRule != null)
                {
                    // The copy starts from the source name. FindNewRuleDisplayName then receives
                    // the configuration's rules and the tab limit to set the copy's name.
                    clonedRule.DisplayName = rule.DisplayName;
                    RuleTaggingMeasureHelper.FindNewRuleDisplayName(clonedRule,
                        ConfigurationSelectionViewModel.SelectedTaggingConfiguration.Model.TaggingRules,
                        MaxNumberOfTabs);
                    clonedRule.SetTagTypes();
                    clonedRule.SetTagElementFaceOffsetVisibility();
                    // Both the configuration's rule list and the wrapper's children are updated so
                    // they stay in step. After the publish, tabs are reordered and recolored, and
                    // actions are reattached to the tabs then present.
                    ConfigurationSelectionViewModel.SelectedTaggingConfiguration.Model.TaggingRules.Add(clonedRule);
                    _treeViewModel.SelectedTaggingRule.AddRule(clonedRule);
                    _eventAggregator.GetEvent<TaggingRuleChangeEvent>().Publish(_treeViewModel.SelectedTaggingRule);
                    _treeViewModel.ReorderTabProviders();
                    _treeViewModel.RebindNestedTabColor();
                    AssignTabAddRemoveActions();
                }
            }
        }
        catch
        { }
    }

    public void RemoveTab(TaggingRule rule)
    {
        try
        {
            // With two matching rules one is removed, leaving one; with one, nothing happens.
            if (ConfigurationSelectionViewModel.SelectedTaggingConfiguration.Model.TaggingRules.Count(x =>
                x.Category == rule.Category
                && x.GroupId == rule.GroupId) > MinNumberOfTabs)
            {
                ConfigurationSelectionViewModel.SelectedTaggingConfiguration.Model.TaggingRules.Remove(rule);
                _treeViewModel.SelectedTaggingRule.RemoveRule(rule);
                _eventAggregator.GetEvent<TaggingRuleChangeEvent>().Publish(_treeViewModel.SelectedTaggingRule);
                _treeViewModel.ReorderTabProviders();
                _treeViewModel.RebindNestedTabColor();
                AssignTabAddRemoveActions();
            }
        }
        catch { }
    }

    /// <summary>
    /// Gives each non-null tab in every tree node actions pointing back to AddTab and RemoveTab.
    /// The foreach cast throws for any other item type; that stops the loop, and the exception is
    /// swallowed.
    /// </summary>
    private void AssignTabAddRemoveActions()
    {
        try
        {
            foreach (var item in _treeViewModel.TreeNodeViewModel.TreeNodes)
            {
                foreach (TaggingTreeViewTabViewModel tabs in item.TabsProvider)
                {
                    if (tabs != null)
                    {
                        tabs.AddTabAction = new EltaTo.Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TaggingRule>(AddTab);
                        tabs.RemoveTabAction = new EltaTo.Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TaggingRule>(RemoveTab);
                    }
                }
            }
        }
        catch { }
    }
}
