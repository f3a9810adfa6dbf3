/*
 * Handles drops on a tab strip. The library's default drop moves the dragged tab, and then
 * TabOrderChanged makes the selected tagging rule's InnerTaggingRules follow the new tab order.
 * After that it publishes the rule and order change events, reorders the tab providers, recolors
 * the nested tabs and restores the tab control's selected index.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.SmartTags.TreeView
{
    public class DimTabsDragDrip : DefaultDropHandler
    {
        private TaggingTreeViewModel _treeViewModel;
        private IEventAggregator _eventAggregator;

        public DimTabsDragDrip(TaggingTreeViewModel treeViewModel, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _treeViewModel = treeViewModel;
        }

        public override void Drop(IDropInfo dropInfo)
        {
            // The default drop runs first, so TabsProvider already holds the new order when the
            // inner rules are lined up against it.
            base.Drop(dropInfo);
            TabOrderChanged();
        }

        private void TabOrderChanged()
        {
            // Any exception in these steps is caught and dropped, so a failure partway keeps the
            // earlier steps and skips the later ones without notice.
            try
            {
                if (_treeViewModel.SelectedTaggingRule.InnerTaggingRules != null)
                {
                    // The selected tab index is taken before the reorder and written back as the
                    // last step.
                    var selectedIndex = _treeViewModel.View.tc.SelectedIndex;
                    for (int i = 0; i < _treeViewModel.SelectedRule.TabsProvider.Count; i++)
                    {
                        var tab = _treeViewModel.SelectedRule.TabsProvider[i] as TaggingTreeViewTabViewModel;
                        if (tab != null)
                        {
                            // At each tab position i, the tab's rule is found among the inner
                            // rules and swapped into position i. Example: tabs [B, A] and inner
                            // rules [A, B]. At i=0, B is found at 1 and swapped, giving [B, A]; at
                            // i=1, A is already at 1.
                            int index = _treeViewModel.SelectedTaggingRule.InnerTaggingRules.FindIndex(x => x.Model.Equals(tab.Rule));

                            if (index != i)
                            {
                                _treeViewModel.SelectedTaggingRule.InnerTaggingRules.SwapIndexes(i, index);
                            }
                        }
                    }
                    _eventAggregator.GetEvent<TaggingRuleChangeEvent>().Publish(_treeViewModel.SelectedTaggingRule);
                    _treeViewModel.ReorderTabProviders();
                    _eventAggregator.GetEvent<TaggingOrderChangeEvent>().Publish();
                    _treeViewModel.RebindNestedTabColor();
                    _treeViewModel.View.tc.SelectedIndex = selectedIndex;
                }
            }
            catch { }
        }
    }
}
