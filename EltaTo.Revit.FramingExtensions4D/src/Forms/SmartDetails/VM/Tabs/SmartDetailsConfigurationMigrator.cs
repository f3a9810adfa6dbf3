/*
 * Moves rules out of configurations that keep them in many fixed, numbered properties, such as
 * PointSideFaces through PointSideFaces10, and into a single Rules list. The IHInfo overload
 * visits every configuration and passes each one with no rules to the per-configuration Migrate,
 * which picks the smart-connections path or the MEP path from the global tool type. Both paths
 * collect the non-null legacy rules through GetAllObsoleteConfigRules and give each kept rule a
 * tree-node type from GetRuleType. Exceptions are swallowed: the MEP path returns the rules it had
 * gathered so far, and the smart-connections path returns an empty list.
 * CreateDefaultConfiguration and CreateEmptyNonValidConfiguration build new configurations that
 * each start with one rule.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public static class SmartDetailsConfigurationMigrator
{
    /// <summary>
    /// Only the smart-connections path also assigns configuration.Rules; the MEP path returns a new
    /// list and changes only the legacy rule objects themselves, through their rule type and flip
    /// flags.
    /// </summary>
    public static List<SDRule> Migrate(SmartDetailsConfiguration configuration)
    {
        return SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails() ? MigrateSmartConnections(configuration) : MigrateMep(configuration);
    }

    public static void Migrate(IHInfo configuration)
    {
        if (configuration != null)
        {
            foreach (SmartDetailsConfiguration allSmartDetailConfiguration in configuration.GetAllSmartDetailConfigurations())
            {
                if (allSmartDetailConfiguration != null)
                {
                    var r = allSmartDetailConfiguration.Rules;
                    // True for a null list and for an empty one, so configurations that already
                    // have rules keep them and a second run does not rebuild them.
                    if (r?.Any() != true)
                    {
                        allSmartDetailConfiguration.Rules = Migrate(allSmartDetailConfiguration);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Split rules are taken out of the general list first so that the two groups can be judged
    /// apart: split rules that insert details win outright, and otherwise the non-split rules are
    /// filtered.
    /// </summary>
    private static List<SDRule> MigrateMep(SmartDetailsConfiguration configuration)
    {
        List<SDRule> rulesResult = new List<SDRule>();
        try {
        List<SDRule> allObsoleteConfigRules = GetAllObsoleteConfigRules(configuration);
        List<SDRule> obsoleteSplitRules = configuration.GetSplitRulesObsolete();
        allObsoleteConfigRules.RemoveAll((SDRule x) => obsoleteSplitRules.Contains(x));

        // When at least one split rule inserts details, the result holds only those split rules
        // and every other legacy rule is dropped.
        List<SDRule> obsoleteSplitRulesR = obsoleteSplitRules.FindAll((SDRule x) => x.IsSplitRule && x.DetailSettings.InsertDetails);
        if (obsoleteSplitRulesR.Any())
        {
            obsoleteSplitRulesR.ForEach(delegate (SDRule r) {
                r.Identity.RuleType = GetRuleType(r);
            });

            rulesResult.AddRange(obsoleteSplitRulesR);
        }
        else
        {
            // A rule is removed only when InsertDetails is false and FamilySymbolId equals
            // InvalidElementId; a rule that has either one set stays in the list.
            allObsoleteConfigRules.RemoveAll((SDRule x) => !x.DetailSettings.InsertDetails && !(x.DetailSettings.FamilySymbolId != Autodesk.Revit.DB.ElementId.InvalidElementId));

            foreach (SDRule allObsoleteConfigRule in allObsoleteConfigRules)
            {
                if (IsObsoleteRuleValidForMep(allObsoleteConfigRule))
                {
                    allObsoleteConfigRule.Identity.RuleType = GetRuleType(allObsoleteConfigRule);
                    rulesResult.Add(allObsoleteConfigRule);
                }
            }

            // To avoid no rule at all, we need force one row.
            if (!rulesResult.Any())
            {
                // Falls back to PointSideFaces, even if it was filtered out above, or else to the
                // first rule that survived the filter; this rule is added without a new RuleType,
                // and if both are null the result stays empty.
                SDRule pointSideFaces = configuration.PointSideFaces ?? allObsoleteConfigRules.FirstOrDefault();
                if (pointSideFaces != null)
                {
                    rulesResult.Add(pointSideFaces);
                }
            }
        }

        // Runs on split results and on filtered results alike, so every returned rule starts with
        // all four flips cleared.
        rulesResult.ForEach(new Action<SDRule>(SetDefaultValuesForHiddenFields));
        }
        catch {}
        return rulesResult;
    }

    private static void SetDefaultValuesForHiddenFields(SDRule rule)
    {
        if (rule?.DetailSettings != null)
        {
            rule.DetailSettings.FlipWorkPlane = false;
            rule.DetailSettings.FlipByProject = false;
            rule.DetailSettings.FlipFacing = false;
            rule.DetailSettings.FlipHand = false;
        }
    }

    /// <summary>
    /// Side-point rules pass, and so do height-point rules that are not split rules; an exception
    /// thrown by the checks counts as not valid.
    /// </summary>
    private static bool IsObsoleteRuleValidForMep(SDRule rule)
    {
        try
        {
            if (rule != null)
            {
                return rule.IsSidePointRuleObsolete() || (rule.IsHeightPointRuleObsolete() && !rule.IsSplitRule);
            }
        }
        catch { }
        return false;
    }

    /// <summary>
    /// Unlike the MEP path, this path keeps every legacy rule that inserts details, whatever its
    /// kind, and writes the outcome into configuration.Rules before it builds the returned list.
    /// </summary>
    public static List<SDRule> MigrateSmartConnections(SmartDetailsConfiguration configuration)
    {
        List<SDRule> rulesResult = new List<SDRule>();
        try
        {
            foreach (SDRule allObsoleteConfigRule in GetAllObsoleteConfigRules(configuration))
            {
                if (allObsoleteConfigRule != null)
                {
                    allObsoleteConfigRule.Identity.RuleType = GetRuleType(allObsoleteConfigRule);
                    // Vertical side-line rules, and any rule whose X axis is rotated 90 degrees,
                    // get vertical line placement.
                    if (allObsoleteConfigRule.Identity.RuleType == SmartDetailsTreeNodeType.VerticalLineSideRules || allObsoleteConfigRule.XAxis.IsRotated90Degrees)
                    {
                        allObsoleteConfigRule.DetailSettings.LineElementPlacementType = LineBasedElementPlacementType.Vertical;
                    }
                }
            }

            // GetAllObsoleteConfigRules reads the same properties again, so the rule types and
            // placements set in the loop above carry over to these objects.
            configuration.Rules = GetAllObsoleteConfigRules(configuration).Where((SDRule r) => r.DetailSettings.InsertDetails).ToList();
            if (!configuration.Rules.Any())
            {
                // Keeps one row when no rule inserts details, by taking the first legacy rule in
                // slot order.
                configuration.Rules.Add(GetAllObsoleteConfigRules(configuration).FirstOrDefault());
            }

            configuration.Rules
                         .ForEachExt(r =>
                         {
                             // Connection directions are cleared on every migrated rule.
                             r.ConnTypeSettings.ConnectionDirections = null;
                         });
            rulesResult = configuration.GetAllConfigRules();
}
        catch {}
        return rulesResult;
    }

    /// <summary>
    /// Tests the legacy predicates in a fixed order and returns at the first match, so a rule that
    /// matches several gets the earliest type; a rule that matches none gets PointSideRules. For
    /// example, a height-point split rule becomes SplitRules when
    /// SmartDetailsToolType.IsMepHanges() is true, and PointHeightRules otherwise.
    /// </summary>
    private static SmartDetailsTreeNodeType GetRuleType(SDRule rule)
    {
        if (rule.IsSidePointRuleObsolete())
        {
            return SmartDetailsTreeNodeType.PointSideRules;
        }

        if (rule.IsEndPointRuleObsolete())
        {
            return SmartDetailsTreeNodeType.PointEndRules;
        }

        if (rule.IsHeightPointRuleObsolete())
        {
            if (rule.IsSplitRule && SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                return SmartDetailsTreeNodeType.SplitRules;
            }

            return SmartDetailsTreeNodeType.PointHeightRules;
        }

        if (rule.IsHorizontalSideLineRuleObsolete())
        {
            return SmartDetailsTreeNodeType.HorizontalLineSideRules;
        }

        if (rule.IsEndLineRuleObsolete())
        {
            return SmartDetailsTreeNodeType.LineEndRules;
        }

        if (rule.IsHeightLineRuleObsolete())
        {
            return SmartDetailsTreeNodeType.LineHeightRules;
        }

        if (rule.IsHeightLineRuleCopyObsolete())
        {
            return SmartDetailsTreeNodeType.LineHeightRulesCopy;
        }

        if (rule.IsVerticalSideLineRuleObsolete())
        {
            return SmartDetailsTreeNodeType.VerticalLineSideRules;
        }

        return SmartDetailsTreeNodeType.PointSideRules;
    }

    /// <summary>
    /// Lists the 78 legacy slots, 10 each for the three point kinds and 8 for each of the six
    /// others, in a fixed order that decides which rule FirstOrDefault picks in the fallbacks. Null
    /// slots are dropped.
    /// </summary>
    private static List<SDRule> GetAllObsoleteConfigRules(SmartDetailsConfiguration c)
    {
        List<SDRule> source = new List<SDRule>
        {
            c.PointSideFaces, c.PointSideFaces2, c.PointSideFaces3, c.PointSideFaces4, c.PointSideFaces5, c.PointSideFaces6, c.PointSideFaces7, c.PointSideFaces8, c.PointSideFaces9, c.PointSideFaces10,
            c.PointEndFaces, c.PointEndFaces2, c.PointEndFaces3, c.PointEndFaces4, c.PointEndFaces5, c.PointEndFaces6, c.PointEndFaces7, c.PointEndFaces8, c.PointEndFaces9, c.PointEndFaces10,
            c.PointBased, c.PointBased2, c.PointBased3, c.PointBased4, c.PointBased5, c.PointBased6, c.PointBased7, c.PointBased8, c.PointBased9, c.PointBased10,
            c.PointBasedSplit, c.PointBasedSplit2, c.PointBasedSplit3, c.PointBasedSplit4, c.PointBasedSplit5, c.PointBasedSplit6, c.PointBasedSplit7, c.PointBasedSplit8,
            c.LineSideFaces, c.LineSideFaces2, c.LineSideFaces3, c.LineSideFaces4, c.LineSideFaces5, c.LineSideFaces6, c.LineSideFaces7, c.LineSideFaces8,
            c.LineEndFaces, c.LineEndFaces2, c.LineEndFaces3, c.LineEndFaces4, c.LineEndFaces5, c.LineEndFaces6, c.LineEndFaces7, c.LineEndFaces8,
            c.LineTopBottomBased, c.LineTopBottomBased2, c.LineTopBottomBased3, c.LineTopBottomBased4, c.LineTopBottomBased5, c.LineTopBottomBased6, c.LineTopBottomBased7, c.LineTopBottomBased8,
            c.LineTopBottomBasedCopy, c.LineTopBottomBasedCopy2, c.LineTopBottomBasedCopy3, c.LineTopBottomBasedCopy4, c.LineTopBottomBasedCopy5, c.LineTopBottomBasedCopy6, c.LineTopBottomBasedCopy7, c.LineTopBottomBasedCopy8,
            c.LineVerticalSideFaces, c.LineVerticalSideFaces2, c.LineVerticalSideFaces3, c.LineVerticalSideFaces4, c.LineVerticalSideFaces5, c.LineVerticalSideFaces6, c.LineVerticalSideFaces7, c.LineVerticalSideFaces8
        };
        return source.Where((SDRule x) => x != null).ToList();
    }

    public static SmartDetailsConfiguration CreateEmptyNonValidConfiguration(SmartDetailsConfigurationType configType)
    {
        SmartDetailsConfiguration SmartDetailsConfiguration = CreateDefaultConfiguration(configType);
        // Marked with IsEmptyConfig and a fixed name, on top of the default rule that
        // CreateDefaultConfiguration supplies.
        SmartDetailsConfiguration.ConfigurationName = "-- No Configurations --";
        SmartDetailsConfiguration.IsEmptyConfig = true;
        return SmartDetailsConfiguration;
    }

    public static SmartDetailsConfiguration CreateDefaultConfiguration(SmartDetailsConfigurationType configType)
    {
        // Details gets one PointSideFaces rule of type PointSideRules, and any other type gets one
        // PointBased split rule of type SplitRules; the result then passes through the
        // connection-type migrator.
        SmartDetailsConfiguration SmartDetailsConfiguration = ((configType != SmartDetailsConfigurationType.Details) ? new SmartDetailsConfiguration
        {
            Rules = new List<SDRule>
            {
                new PointBased
                {
                    Identity = new SDRuleIdentity
                    {
                        RuleType = SmartDetailsTreeNodeType.SplitRules
                    },
                    IsSplitRule = true
                }
            }
        } : new SmartDetailsConfiguration
        {
            Rules = new List<SDRule>
            {
                new PointSideFaces
                {
                    Identity = new SDRuleIdentity
                    {
                        RuleType = SmartDetailsTreeNodeType.PointSideRules
                    }
                }
            }
        });
        MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(SmartDetailsConfiguration);
        return SmartDetailsConfiguration;
    }
}
