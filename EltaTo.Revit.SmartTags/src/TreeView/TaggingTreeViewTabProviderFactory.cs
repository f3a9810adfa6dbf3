/*
 * Turns tagging rules into nested tab view models for the tree view. Each rule becomes an outer
 * tab whose data is a NestedTreeViewTabModel: a list with a common settings tab first, then one
 * tab per TaggingDetails entry. Before its tabs are built, the rule's common settings get filters
 * and a parameter provider for a resolved category id. NestedTreeViewTabModel exposes the rule's
 * display name and derives its header color from its details tabs.
 */
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Ac.Mui;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.SmartTags.TreeView;

public class TaggingTreeViewTabProviderFactory
{
    public IEnumerable<TaggingTreeViewTabViewModel> CreateTabProviders(IEnumerable<TaggingRule> rules,
        bool initAdditionallyFilters = false)
    {
        List<TaggingTreeViewTabViewModel> availableTabs = new();
        int ruleCounter = 0;
        foreach (TaggingRule rule in rules)
        {
            NestedTreeViewTabModel currentTabAdder = CreateNonNestedRuleTabProviders(rule, initAdditionallyFilters);
            // The outer tab is named by the rule's display name and keeps the rule itself.
            availableTabs.Add(new TaggingTreeViewTabViewModel(currentTabAdder, currentTabAdder.DisplayName) { TAG = "DimensionsTabsInTab", Rule = rule });
            ruleCounter++;
        }

        return availableTabs;
    }

    private NestedTreeViewTabModel CreateNonNestedRuleTabProviders(TaggingRule rule, bool initAdditionallyFilters = false)
    {
        // FilterParameterCategory wins unless it is -1, then Category applies. If the result is
        // still -1, groups 1 and 2 map to -2009030, group 4 to -2001330 and group 6 to -2001320;
        // other groups keep -1. For example, both values at -1 with GroupId 4 give -2001330.
        long categoryId = (long)rule.FilterParameterCategory == -1 ? rule.Category : (long)rule.FilterParameterCategory;
        categoryId = categoryId == -1 && (rule.GroupId == 1 || rule.GroupId == 2) ? -2009030L : categoryId;
        categoryId = categoryId == -1 && rule.GroupId == 4 ? -2001330L : categoryId;
        categoryId = categoryId == -1 && rule.GroupId == 6 ? -2001320L : categoryId;

        NestedTreeViewTabModel ruleTabsHandler = new NestedTreeViewTabModel();
        ruleTabsHandler.SetTaggingRule(rule);
        // Filters are initialised for the resolved id on every call. Available filters are
        // replaced only when initAdditionallyFilters is true.
        rule.CommonSettings.InitFilters(categoryId);
        rule.CommonSettings.SetParametersProvider(SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory);

        if (initAdditionallyFilters)
        {
            List<IFilterBy<Element, Parameter, object>> paramFilters = SmartTagsInitializer.TaggingAvailableFilterParametersProviderByCategory(categoryId);
            rule.CommonSettings.SetAvailableFilters(paramFilters);
        }

        var commonSettingsTabProvider = new TaggingTreeViewTabViewModel(rule.CommonSettings, Localization.GetString("globalCaptionCommonSettings"))
        { TAG = "TaggingRuleCommonSettings" };
        ruleTabsHandler.Add(commonSettingsTabProvider);

        foreach (TaggingDetails ruleDetailsView in rule.TaggingDetails)
        {
            var tabProvider =
                new TaggingTreeViewTabViewModel(ruleDetailsView, TreeViewTabProviderFactory.GetName(rule, ruleDetailsView.ViewType)){TAG = "TaggingRuleDetailsView" };
            // Writes the generated tab name back into the details, so its Name follows GetName for
            // its view type.
            ruleDetailsView.Name = tabProvider.DisplayName;
            ruleTabsHandler.Add(tabProvider);
        }

        return ruleTabsHandler;
    }

    /// <summary>
    /// SetTaggingRule must be called before DisplayName is used; DisplayName reads and writes
    /// straight through to the rule.
    /// </summary>
    public class NestedTreeViewTabModel : List<TaggingTreeViewTabViewModel>, INotifyPropertyChanged
    {
        TaggingRule _rule { get; set; }

        public NestedTreeViewTabModel SetTaggingRule(TaggingRule taggingRule)
        {
            _rule = taggingRule;
            return this;
        }

        public string DisplayName
        {
            get => _rule.DisplayName;
            set => _rule.DisplayName = value;
        }

        /// <summary>
        /// The first details tab with a non-neutral color decides. For example, if tabs two and
        /// three are both colored, tab two's color wins. Tabs whose Data is not TaggingDetails are
        /// ignored.
        /// </summary>
        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get
            {
                CustomTabControlHeaderColor color = CustomTabControlHeaderColor.Neutral;
                foreach (var item in this)
                {
                    if (item.Data is TaggingDetails rule && rule.CustomTabHeaderColor != CustomTabControlHeaderColor.Neutral)
                    {
                        color = rule.CustomTabHeaderColor;
                        break;
                    }
                }
                return color;
            }
        }

        /// <summary>
        /// Raises a change for the computed color so bindings re-read it.
        /// </summary>
        public void TaggingSettingChanged()
        {
            OnPropertyChanged(nameof(CustomTabHeaderColor));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
