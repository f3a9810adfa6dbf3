/*
 * Builds the tree of rule tabs for an MEP smart-details configuration window, on top of a base
 * window view model that holds the configuration (SAS) and the add/remove tab delegates. InitTabs
 * first normalizes rule categories: fabrication configurations get a forced category, and split
 * configurations fill undefined categories with a fallback. It then creates one tab per rule,
 * stamps each rule with its tab index and a default display name, and registers the tabs under one
 * tree node whose icon comes from the general or the fitting image folder. It finishes by calling
 * SettingsChanged so that dependent state sees the initial tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class MepDetailsConfigurationTreeWindowVm : DetailsConfigurationTreeWindowVM
    {
        /// <summary>
        /// Adds no state of its own. Every argument goes to the base class, and the delegate fields
        /// it keeps (_addTabAction and the others) are handed on to each tab built below.
        /// </summary>
        public MepDetailsConfigurationTreeWindowVm(
            SmartDetailsConfiguration sas,
            FilterSmartDetailsTreeViewModel filterTreeViewSettings,
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab,
            bool isModifyCommand)
            : base(sas, filterTreeViewSettings,
                addTabAction, removeTabAction, canAddTab, canRemoveTab, isModifyCommand)
        {
        }


        /// <summary>
        /// Builds the rule tabs. An empty configuration gets a single placeholder tab and nothing
        /// else.
        /// </summary>
        protected override void InitTabs()
        {
            if (SAS.IsEmptyConfig)
            {
                // The placeholder node is added straight to TreeNodes rather than through
                // InitTreeNode. The early return also skips the category normalization and the
                // final SettingsChanged call.
                TreeNodes.Add(new TreeViewNodeProvider("EmptyTab",
                    new ObservableCollectionEx<ITreeViewTabProvider>(new[]
                    {
                        new PointBasedTabProvider(
                            _addTabAction, _removeTabAction, _canAddTab, _canRemoveTab)
                        {
                            TAG = "EmptyTab"
                        }
                    }), string.Empty));
                return;
            }

            // Default image folder. Fitting categories switch to the Fitting subfolder further
            // below.
            string imagesDirPath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tree\Mep\";
            // Only used later to choose the image folder. It has no effect on rules or tabs.
            bool isFitting = ConfigurationsGroupingByCategory.GetMepSystemsFittingsCategories()
                .Contains(SAS.ElementCategory);
            var isFabrication = SmartDetailSupportedCategories
                .IfFabricationParts(SAS.GetBuiltInCategoryOfConfiguration());

            // Fabrication configurations have every rule's selected category forced to
            // FabricationDuctwork.
            if (isFabrication)
            {
                // This runs before the split fallback below. A fabrication rule that was Undefined
                // is changed here first, so the fallback never sees it as Undefined.
                SAS.GetAllConfigRules().ForEach(r => r.DetailSettings.SelectCategory = SelectCategory.FabricationDuctwork);
            }
         
            
            // Split rules with no selected category take the first allowed category. The list is
            // fetched lazily, at most once. It is not applied when the list is empty or includes
            // allcategories.
            if (SAS.IsSplitConfiguration())
            {
                List<SelectCategory> allowedCategories = null;

                foreach (var rule in SAS.GetAllConfigRules())
                {
                    if (rule.DetailSettings.SelectCategory == SelectCategory.Undefined)
                    {
                        // The lookup depends only on SAS.ElementCategory, so one result serves
                        // every rule. If no rule is Undefined, it is never fetched.
                        if (allowedCategories == null)
                        {
                            allowedCategories = DetailCategoriesConverter.AllowCategory(SAS.ElementCategory, true);
                        }

                        if (allowedCategories.Any() &&
                            !allowedCategories.Contains(SelectCategory.allcategories))
                        {
                            // The guard above ensures the list is non-empty, so FirstOrDefault
                            // returns a real member. For example, allowed categories [A, B] give
                            // every undefined rule A.
                            rule.DetailSettings.SelectCategory = allowedCategories.FirstOrDefault();
                        }
                    }
                }
            }

            if (isFitting)
            {
                imagesDirPath = @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\SmartDetails\Resources\Images\Tree\Mep\Fitting\";
            }
                
            var sdTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
            int ruleCounter = 0;
            if (SAS.IsSplitConfiguration())
            {
                sdTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                ruleCounter = 0;

                // Each tab index equals the rule's position among the split rules, starting at 0.
                // The display name is filled from that index only when the name is empty.
                foreach (SDRule splitRule in SAS.GetSplitRules())
                {
                    // The index is reassigned on every build, so any stored value is overwritten
                    // by the rule's current position.
                    splitRule.SelectedTabIndex = ruleCounter;
                    // Only split rules are flagged here. The non-split branch leaves IsSplitRule
                    // as it was.
                    splitRule.IsSplitRule = true;
                    SetDisplayNameIfEmpty(splitRule, ruleCounter);
                    // Split rules get a PointBasedTabProvider, while non-split rules get a
                    // PointSideFacesTab. Both carry the same TAG, so TAG alone does not tell the
                    // two kinds apart.
                    sdTabs.Add(new PointBasedTabProvider(
                        _addTabAction, _removeTabAction, _canAddTab, _canRemoveTab)
                    {
                        TAG = "PointSideFacesTabNew",
                        Data = splitRule
                    });
                    ruleCounter++;
                }

                // Split rules are grouped under the PointHeightRules node type, with the split
                // icon from the folder chosen above.
                InitTreeNode(sdTabs,
                    imagesDirPath + "PointBasedSplitTree.png",
                    "treenodePointBasedSplitTopBottomFaces",
                    isVisible: true,
                    SmartDetailsTreeNodeType.PointHeightRules);
            }
            else
            {
                // In non-split configurations every rule becomes a side-face tab, indexed 0, 1, 2
                // in rule order.
                foreach (SDRule sasRule in SAS.GetAllConfigRules())
                {
                    sasRule.SelectedTabIndex = ruleCounter;
                    SetDisplayNameIfEmpty(sasRule, ruleCounter);
                    // With three rules, the tabs hold rules indexed 0, 1 and 2, in the order
                    // GetAllConfigRules returns them.
                    sdTabs.Add(new PointSideFacesTab(
                        _addTabAction, _removeTabAction, _canAddTab, _canRemoveTab)
                    {
                        TAG = "PointSideFacesTabNew",
                        Data = sasRule
                    });
                    ruleCounter++;
                }

                {
                    // The value is fixed at true, so the side-face node is always visible, just as
                    // the split node is.
                    bool buttonsEnabled = true;
                    InitTreeNode(sdTabs,
                        imagesDirPath+ "PointSideFacesTree.png",
                        "treenodePointBasedSideFace",
                        isVisible: buttonsEnabled,
                        treeNodeType: SmartDetailsTreeNodeType.PointSideRules);
                }
            }

            // Called once after the tree is built so that dependent state reflects the initial
            // tabs.
            SettingsChanged(null, null);
        }



       

    }
}
