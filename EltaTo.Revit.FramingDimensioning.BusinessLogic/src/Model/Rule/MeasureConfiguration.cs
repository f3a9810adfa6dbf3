/*
 * A named, versioned measure configuration. A new instance gets a fresh Guid, an empty rule list,
 * default settings and an empty name. Reading Rules, directly or through GetRules, first fills in
 * missing rule display names. MigrateCreateTextNotesTagsFromOldToNew upgrades every rule once and
 * then marks the configuration as version 1.
 */
using System.Collections.Generic;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;
using System;
using System.Linq;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    [Serializable]
    public class MeasureConfiguration : IConfiguration
    {
        private List<MeasureRule> _rules;

        public MeasureConfiguration()
        {
            ID = Guid.NewGuid();
            Rules = new List<MeasureRule>();
            Settings = new MeasureConfigurationSettings();
            Name = string.Empty;
        }

        public Guid ID { get; set; }
        public string Name { get; set; }
        public int Version { get; set; }
        public MeasureConfigurationSettings Settings { get; set; }
        public List<MeasureRule> Rules
        {
            get
            {
                // The naming pass runs on every read, not just once. A null or empty list is
                // returned as is.
                if (_rules != null && _rules.Count > 0)
                {
                    SetDefaultRuleTabNames(_rules);
                }

                return _rules;
            }
            set { _rules = value; }
        }

        /// <summary>
        /// Set default tab name for the rules.
        /// </summary>
        private void SetDefaultRuleTabNames(List<MeasureRule> measureRules)
        {
            if (measureRules != null)
            {
                if (measureRules.Any(x => string.IsNullOrWhiteSpace(x.DisplayName)))
                {
                    // Rules are numbered separately for each category and group id pair. The
                    // counter only advances when a name is assigned, so a group named "A", "", ""
                    // becomes "A", "Dimension 1", "Dimension 2".
                    var grouped = measureRules.GroupBy(x =>
                        x.Category.ToString() +
                        x.GroupId.ToString());


                    foreach (var elements in grouped)
                    {
                        int id = 1;
                        elements.ForEachExt(x => x.DisplayName = !string.IsNullOrEmpty(x.DisplayName) ? x.DisplayName : $"Dimension {id++}");
                    }
                }
            }
        }

        public List<MeasureRule> GetRules()
        {
            return Rules;
        }

        public void MigrateCreateTextNotesTagsFromOldToNew()
        {
            // Any version other than 1, including the 0 a new instance starts with, triggers the
            // upgrade. Setting Version afterwards makes a second call do nothing.
            if (Version != 1)
            {
                foreach (var masureRule in Rules)
                {
                    masureRule.SetupTextNoteSettings();
                    masureRule.SetupTagTypes();
                }

                Version = 1;
            }
        }
    }

}
