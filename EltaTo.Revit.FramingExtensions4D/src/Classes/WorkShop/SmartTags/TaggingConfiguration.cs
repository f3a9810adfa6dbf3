/*
 * Holds a named set of tagging rules that is stored as XML and can be brought up to the current
 * rule layout. CreateDefault builds a fixed rule list and then runs AddNewTaggingCategories on it.
 * RemoveHostedPointBasedDetailsTaggingRule and AddNewTaggingCategories rewrite an existing rule
 * list in place, and SetDefaultRuleTabNames fills in missing display names. None of these members
 * returns a copy; each changes the TaggingRules list it is given.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Wpf.Extensions;
using Autodesk.Revit.DB;
using CsvHelper.Configuration.Attributes;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    // The main configuration file structure
    [Serializable]
    public class TaggingConfiguration : IConfiguration
    {
        
        // for automatic sync
        public Guid ID { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Backing list for TaggingRules; it stays null until assigned, and only
        /// SetDefaultRuleTabNames checks for that.
        /// </summary>
        private List<TaggingRule> _taggingRules;

        public string Name { get; set; }

        /// <summary>
        /// Alias for Name, excluded from XML so the value is written only once, under Name.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationName
        {
            get { return Name; } set { Name = value; }
        }

        public List<TaggingRule> TaggingRules
        {
            get { return _taggingRules; }
            set { _taggingRules = value; }
        }

        /// <summary>
        /// Gives each rule with an empty display name a numbered label such as "Tag 1", numbering
        /// separately within each category and group pair. It does nothing when the list is null or
        /// when every rule already has a name.
        /// </summary>
        public void SetDefaultRuleTabNames()
        {
            if(_taggingRules == null)
                return;

            if (_taggingRules.Any(x => string.IsNullOrWhiteSpace(x.DisplayName)))
            {
                // The key joins Category and GroupId as text, so -2001320 and -1 give
                // "-2001320-1"; within one key, rules are numbered in list order.
                foreach (var g in _taggingRules.GroupBy(x => x.Category + "" + x.GroupId))
                {
                    int id = 1;
                    // The counter advances only for unnamed rules. With three rules where the
                    // second is named "Main", the first becomes "Tag 1", the second keeps "Main"
                    // and the third becomes "Tag 2".
                    g.ForEachExt(x => x.DisplayName = string.IsNullOrEmpty(x.DisplayName) ? "Tag " + id++ : x.DisplayName);
                }
            }
        }

        /// <summary>
        /// Handles every configuration in the list: group 3 rules that have a tag family set are
        /// copied into group 1, and then all group 3 rules are dropped. Neither the list nor any
        /// TaggingRules is checked for null.
        /// </summary>
        public static void RemoveHostedPointBasedDetailsTaggingRule(List<TaggingConfiguration> lists)
        {
            for (int i = 0; i < lists.Count; i++)
            {
                TaggingConfiguration taggingConfiguration = lists[i];
                // Looked up once before the loop, so only a tagged group 1 rule that existed
                // before the conversion counts; rules converted below do not affect it.
                TaggingRule pbrRuleWithAnnotation = taggingConfiguration.TaggingRules.FirstOrDefault(x => x.GroupId == 1 && x.HasAnyTagFamilySet()); // find rule for PBRs with tags

                List<TaggingRule> taggingRules = new List<TaggingRule>();
                // Walks backwards so that RemoveAt(j) does not shift the indexes still to be
                // visited.
                for (int j = taggingConfiguration.TaggingRules.Count - 1; j >= 0; j--)
                {
                    TaggingRule taggingRule = taggingConfiguration.TaggingRules[j];
                    if (taggingRule.GroupId == 3) // to make it backwards compatible with older versions, reuse config for PBR tags if other rules exsits
                    {
                        TaggingRule newRule = null;
                        // A copy is kept only when it has a tag family set and no group 1 rule
                        // already carries one; an existing rule is never overwritten.
                        if (taggingRule.HasAnyTagFamilySet() && pbrRuleWithAnnotation == null) // preserve only non null ones
                        {
                            newRule = taggingRule.Clone() as TaggingRule;
                            newRule.GroupId = 1; //add as group X
                            // Inserting at the front while walking backwards keeps the converted
                            // rules in their original relative order.
                            taggingRules.Insert(0, newRule);
                        }

                        // Every group 3 rule is removed, whether or not a copy was kept.
                        taggingConfiguration.TaggingRules.RemoveAt(j);
                    }
                }
                // Converted rules go to the head of the list, ahead of all remaining rules.
                taggingConfiguration.TaggingRules.InsertRange(0, taggingRules);
            }
        }

        /// <summary>
        /// Builds a configuration with a fixed rule list under a new ID, then appends the upgrade
        /// categories so that a fresh default matches an upgraded one.
        /// </summary>
        public static TaggingConfiguration CreateDefault(string name = "Default Configuration")
        {
            var availableViews = DefaultMeasureConfigurationFactory.GetStandardAvailableViews();
            var availableViewsSection = new []{EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section};

            var additionalHeightDimensionViews = DefaultMeasureConfigurationFactory.GetPointBasedDetailsAvailableViews();
            var availableViewsHeight = new[]
            {
                EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Elevation,
                EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section
            };


            // Identical entries are separate rule objects, so each one can be edited on its own.
            TaggingConfiguration taggingConfiguration = new TaggingConfiguration()
            {
                Name = name,
                ID = Guid.NewGuid(),
                TaggingRules = new List<TaggingRule>()
                {
                    new TaggingRule(availableViews, -2001320L, -1), //EH_AA_StructuralFraming
                    new TaggingRule(availableViews, -2001320L, -1), //EH_AA_StructuralFraming
                    new TaggingRule(availableViews, -2001320L, -1), //EH_AA_StructuralFraming
                    new TaggingRule(additionalHeightDimensionViews, -1, 1) {IsPointBased = true}, //EH_AA_GENERIC MODEL
                    new TaggingRule(additionalHeightDimensionViews, -1, 1) {IsPointBased = true}, //EH_AA_GENERIC MODEL
                    new TaggingRule(additionalHeightDimensionViews, -1, 1) {IsPointBased = true}, //EH_AA_GENERIC MODEL
                    new TaggingRule(availableViewsSection, -1, 2) {IsPointBased = true}, //EH_AA_GENERIC MODEL
                    new TaggingRule(availableViews, -2000011L, -1),
                    new TaggingRule(availableViewsHeight, -2000269L, -1) {IsPointBased = true},
                    new TaggingRule(availableViewsSection, -2000014L, -1) {IsPointBased = true},
                    new TaggingRule(availableViewsSection, -2000023L, -1) {IsPointBased = true},
                    new TaggingRule(availableViewsSection, -1, 4) {IsPointBased = true},
                    new TaggingRule(availableViews, -2008000L, -1), //EH_AA_MEDatum
                    new TaggingRule(availableViews, -2008044L, -1), //EH_AA_MEPPanelSchedule
                    new TaggingRule(availableViews, -2008130L, -1), //EH_AA_MEGridbracket
                    new TaggingRule(availableViews, -2008132L, -1), //EH_AA_MEPNotional
                    new TaggingRule(availableViewsSection, -2008010L, -1){IsPointBased = true}, //EH_AA_ AllMEP
                    new TaggingRule(availableViewsSection, -2008049L, -1){IsPointBased = true}, //EH_AA_MEPBrace
                    new TaggingRule(availableViewsSection, -2008128L, -1){IsPointBased = true}, //EH_AA_MEPElectricalWire
                    new TaggingRule(availableViewsSection, -2008126L, -1){IsPointBased = true}, //EH_AA_MEPCable
                    new TaggingRule(availableViewsSection, -2001300L, -1){IsPointBased = true}, //EH_AA_StairRailing
                    new TaggingRule(availableViews, -2000032L, -1),
                    new TaggingRule(new[]{EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section}, -2000160L, -1),
                    new TaggingRule(new[]{EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section}, -2000267L, -1),
                    new TaggingRule(new[]{EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section}, -2000120L, -1),
                    new TaggingRule(availableViews, -1, 6), //Group asset models
                    new TaggingRule(availableViews, -2009000L, -1) //EH_AA_MassFloorInterior
                }
            };

            // Running the upgrade step here places the rules it adds after the fixed list in every
            // default configuration.
            AddNewTaggingCategories(taggingConfiguration);

            return taggingConfiguration;
        }

        /// <summary>
        /// Appends rules for two batches of categories to an existing configuration. A batch is
        /// skipped as soon as any rule has its marker category (-2001060 for the first batch,
        /// -2008055 for the second), even when the batch's other categories are missing.
        /// </summary>
        public static void AddNewTaggingCategories(TaggingConfiguration configuration)
        {
            //adding new categories to existing configurations
            if (configuration.TaggingRules.Any(y => y.Category == -2001060L)==false)
            {
                var availableViews = DefaultMeasureConfigurationFactory.GetStandardAvailableViews();
                configuration.TaggingRules.Add(new TaggingRule(availableViews, -2001060L, -1));
                configuration.TaggingRules.Add(new TaggingRule(availableViews, -2001140L, -1));
                configuration.TaggingRules.Add(new TaggingRule(availableViews, -2001350L, -1));
            }

            if (configuration.TaggingRules.Any(y => y.Category == -2008055L) == false)
            {
                // Holds only the section view type, and all four rules of the second batch use it.
                var availableViewsHeight = new[]
                {
                    EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Section
                };
                configuration.TaggingRules.Add(new TaggingRule(availableViewsHeight, -2008055L, -1));
                configuration.TaggingRules.Add(new TaggingRule(availableViewsHeight, -2008013L, -1));
                configuration.TaggingRules.Add(new TaggingRule(availableViewsHeight, -2008016L, -1));
                configuration.TaggingRules.Add(new TaggingRule(availableViewsHeight, -2001160L, -1));
            }
        }
    }
}
