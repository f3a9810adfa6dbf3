using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;

/// <summary>
/// Tab names of the tagging rules.
/// </summary>
public static class RuleTaggingMeasureHelper
{
    /// <summary>
    /// When another rule of the same category and group already has the rule's tab name, the
    /// rule takes the first of "Tag 1" to "Tag max" that none of them has; a free name is kept.
    /// </summary>
    public static void FindNewRuleDisplayName(TaggingRule rule, IEnumerable<TaggingRule> rules, int maxNumberOfTabs)
    {
        var names = rules.Where(x => x != rule && x.Category == rule.Category && x.GroupId == rule.GroupId)
                         .Select(x => x.DisplayName)
                         .ToList();

        if (!names.Contains(rule.DisplayName))
            return;

        for (int i = 1; i <= maxNumberOfTabs; i++)
        {
            if (!names.Contains("Tag " + i))
            {
                rule.DisplayName = "Tag " + i;
                return;
            }
        }
    }
}
