/*
 * Keeps the saved rule lists in the same order as the tabs after the user drags a tab to a new
 * place. Drop lets the GongSolutions base handler move the tab first. TabOrderChanged then reads
 * the node selected in the main view's list box and, by its TAG, reorders either the siding
 * nailing rules or the secondary framing configurations. Both reorder methods walk the tab
 * control's items and swap list entries, matched by Guid, until list position equals tab position,
 * then restore the tab selection. Exceptions during reordering are swallowed, so a failed pass
 * leaves the lists as far as it got.
 */
using System;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class AdvancedConfigTabsDragDrip: DefaultDropHandler
{
    /// <summary>
    /// Shared view model: its MainView supplies the list box and the tab control tc, and its SAS
    /// holds the lists that get reordered.
    /// </summary>
    AdvancedConfigTreeWindowVM _advancedConfigTreeWindowVM;
    public AdvancedConfigTabsDragDrip(AdvancedConfigTreeWindowVM advancedConfigTreeWindowVM) : base()
    {
        this._advancedConfigTreeWindowVM = advancedConfigTreeWindowVM;
    }

    /// <summary>
    /// The base drop runs first so the tab collection already has its new order when the lists are
    /// matched to it.
    /// </summary>
    public override void Drop(IDropInfo dropInfo)
    {
        base.Drop(dropInfo);
        TabOrderChanged();
    }

    void TabOrderChanged()
    {
        try
        {

            // Any other TAG, or a selection that is not a tree node, leaves everything unchanged.
            if( _advancedConfigTreeWindowVM.MainView.listBox.SelectedItem is TreeViewNodeProvider currentNode)
            {
                switch (currentNode.TAG)
                {
                    case "SidingNailingConfig":
                        ReorderSidingNailingRules(currentNode);
                        break;
                    case "AdditionalFramingConfigTab":
                        ReorderSecondaryFramingNailingRules(currentNode);
                        break;
                }
            }
        }
        catch
        {
            //ignored
        }
    }

    void ReorderSidingNailingRules(TreeViewNodeProvider currentNode)
    {
        try
        {
            // The swaps can disturb which tab is selected, so the index is saved here and written
            // back after the loop.
            int currentSelectedIndex = _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex;

            for (var i = 0; i < _advancedConfigTreeWindowVM.MainView.tc.Items.Count; i++)
            {
                if (_advancedConfigTreeWindowVM.MainView.tc.Items[i] is TreeViewTabProviderWithAddRemove currentTab)
                {
                    // Each pass fixes position i, and positions already fixed are not touched
                    // again. Example: list [A,B,C], tabs after the drop [C,A,B]. At i=0, C is
                    // found at 2 and swapped, giving [C,B,A]. At i=1, A is found at 2 and swapped,
                    // giving [C,A,B]. At i=2, B is already in place.
                    int? originalIndex = _advancedConfigTreeWindowVM.SAS.SidingNailingSettings.FindIndex(x => x.Guid == (currentTab.Data as SidingNailingConfig).Guid);
                    if (originalIndex is not null && originalIndex.Value != i)
                    {
                        _advancedConfigTreeWindowVM.SAS.SidingNailingSettings.SwapIndexes(i, originalIndex.Value);
                        // The tab provider is swapped in step with the list so later passes of the
                        // loop see both in the same order, unless the tab control shows the node's
                        // own list (after a tab was added or removed), which the drop has already
                        // reordered.
                        if (!ReferenceEquals(_advancedConfigTreeWindowVM.MainView.tc.ItemsSource, currentNode.TabsProvider))
                        {
                            currentNode.TabsProvider.SwapIndexes(i, originalIndex.Value);
                        }
                    }
                }
            }
            _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex = currentSelectedIndex;
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// Same matching pass as ReorderSidingNailingRules, applied to
    /// SecondaryFramingConfig.Configurations by the Guid of each tab's SecondaryFrameConfiguration.
    /// </summary>
    void ReorderSecondaryFramingNailingRules(TreeViewNodeProvider currentNode)
    {
        try
        {
            int currentSelectedIndex = _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex;

            for (var i = 0; i < _advancedConfigTreeWindowVM.MainView.tc.Items.Count; i++)
            {
                if (_advancedConfigTreeWindowVM.MainView.tc.Items[i] is TreeViewTabProviderWithAddRemove currentTab)
                {
                    int? originalIndex = _advancedConfigTreeWindowVM.SAS.SecondaryFramingConfig.Configurations.FindIndex(x => x.Guid == (currentTab.Data as SecondaryFrameConfiguration).Guid);
                    if (originalIndex is not null && originalIndex.Value != i)
                    {
                        _advancedConfigTreeWindowVM.SAS.SecondaryFramingConfig.Configurations.SwapIndexes(i, originalIndex.Value);
                        // Same condition as in the siding method above.
                        if (!ReferenceEquals(_advancedConfigTreeWindowVM.MainView.tc.ItemsSource, currentNode.TabsProvider))
                        {
                            currentNode.TabsProvider.SwapIndexes(i, originalIndex.Value);
                        }
                    }
                }
            }
            _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex = currentSelectedIndex;
        }
        catch (Exception e)
        {

        }
    }
}
