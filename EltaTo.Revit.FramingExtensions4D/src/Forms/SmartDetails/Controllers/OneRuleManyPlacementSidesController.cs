/*
 * Turns configured rules into concrete rules, one per placement side and per connection direction,
 * and then sets each rule's 90-degree rotation flag. ExpandRules chains the steps: sides first,
 * then directions on that result, so a rule with 2 sides and 3 directions of a valid connection
 * type yields 2 × 3 = 6 rules. Both expansion steps are lazy iterators, and nothing runs until
 * EnsureLineDetailPlacementType materialises them with ToList. Splitting happens only when the
 * tool type is Smart Details. Rules with a single choice are updated in place rather than cloned.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
public class OneRuleManyPlacementSidesController
{
    public static List<SDRule> ExpandRules(IEnumerable<SDRule> rulesFromConfiguration)
    {
        return EnsureLineDetailPlacementType(ExpandRuleConnectionDirections(ExpandRulePlacementSides(rulesFromConfiguration)));
    }
    public static List<SDRule> EnsureLineDetailPlacementType(IEnumerable<SDRule> rulesFromConfiguration)
    {
        // ToList makes the lazy expansion chain run once, so the flags below are set on the same
        // objects that are returned.
        List<SDRule> result = rulesFromConfiguration.ToList();


        foreach (SDRule rule in result)
        {
            // The flag is reset first so it reflects only the current settings, not any earlier
            // value.
            rule.XAxis.IsRotated90Degrees = false;
            // Only rules that are line-based, height-line and placed vertically end up rotated.
            if (rule.IsLineBasedRule() && rule.IsHeightLineRule() && rule.DetailSettings.LineElementPlacementType == LineBasedElementPlacementType.Vertical)
            {
                rule.XAxis.IsRotated90Degrees = true;
            }
        }
        return result;
    }

    public static IEnumerable<SDRule> ExpandRulePlacementSides(IEnumerable<SDRule> rulesFromConfiguration)
    {
        foreach (SDRule simpleRule in rulesFromConfiguration)
        {
            // Null rules are dropped here in every tool mode.
            if (simpleRule == null)
            {
                continue;
            }

            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
            {
                // Each side gets its own clone with Location set to that side, so two sides give
                // two rules; the original rule itself is not yielded.
                if (simpleRule.XAxis.Sides.PlacementSides.Count > 1)
                {
                    foreach (WorkShop.Location location in simpleRule.XAxis.Sides.PlacementSides)
                    {
                        SDRule newRule = simpleRule.CloneXML();
                        newRule.XAxis.Location = location;
                        yield return newRule;
                    }
                    continue;
                }
                // With a single side, the rule object itself is updated and yielded, so the
                // caller's instance changes.
                simpleRule.XAxis.Location = simpleRule.XAxis.Sides.PlacementSides[0];
                yield return simpleRule;
            }
            else
            {
                yield return simpleRule;
            }
        }
    }

    public static IEnumerable<SDRule> ExpandRuleConnectionDirections(IEnumerable<SDRule> rulesFromConfiguration)
    {
        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
        {
            foreach (SDRule simpleRule in rulesFromConfiguration)
            {
                if (simpleRule == null)
                {
                    continue;
                }


                // A rule is split only when it has both a valid connection type and more than one
                // direction.
                if (simpleRule.ConnTypeSettings.ConnectionType.IsValidConnection() && simpleRule.ConnTypeSettings.ConnectionDirections.Directions.Count > 1)
                {
                    foreach (WorkShop.ConnectionDirection direction in simpleRule.ConnTypeSettings.ConnectionDirections.Directions)
                    {
                        SDRule newRule = simpleRule.CloneXML();
                        newRule.ConnTypeSettings.ConnectionDirection = direction;
                        yield return newRule;
                    }
                    continue;
                }
                // The first direction is also taken when the type is invalid but several
                // directions are listed. When there are no directions, ConnectionDirection keeps
                // its existing value.
                if (simpleRule.ConnTypeSettings.ConnectionDirections.Directions.Any())
                {
                    simpleRule.ConnTypeSettings.ConnectionDirection = simpleRule.ConnTypeSettings.ConnectionDirections.Directions[0];
                }
                yield return simpleRule;
            }
        }
        else
        {
            // Unlike the Smart Details branch, this one does not skip nulls. The rules pass
            // through unchanged.
            foreach (SDRule simpleRule in rulesFromConfiguration)
            {
                yield return simpleRule;
            }
        }
    }
}
