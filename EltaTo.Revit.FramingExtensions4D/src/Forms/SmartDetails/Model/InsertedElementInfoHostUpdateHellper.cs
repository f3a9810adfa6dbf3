/*
 * Groups inserted family instances by the rule instance GUID in their IEInfo so that each group
 * can be handled or deleted as one unit. Add on the host helper finds or creates the group for
 * that GUID, and the group then stores the instance and copies the rule metadata from its IEInfo.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedElementInfoHostUpdateHellper
    {
        public List<InsertedElementInfoUpdateRuleHellper> UniqueRules { get; set; }
        public Element Host { get; set; }

        public InsertedElementInfoHostUpdateHellper()
        {
            UniqueRules = new List<InsertedElementInfoUpdateRuleHellper>();
        }

        /// <summary>
        /// Exceptions such as a null IEInfo are swallowed, and the instance is then not recorded.
        /// </summary>
        internal void Add(FamilyInstance hanger, IEInfo ie)
        {
            try
            {
                FindOrCreateNew(ie).Add(hanger, ie);
            }
            catch { }
        }

        /// <summary>
        /// A new group carries the "-1" placeholder until its Add sets the real GUID, so lookups
        /// depend on Add following creation.
        /// </summary>
        private InsertedElementInfoUpdateRuleHellper FindOrCreateNew(IEInfo ie)
        {
            var rule = UniqueRules.Find(x => x.RuleInstanceGUID == ie.RuleInsatnceGUID);
            if (rule == null)
            {
                rule = new InsertedElementInfoUpdateRuleHellper();
                UniqueRules.Add(rule);
            }
            return rule;
        }
    }

    public class InsertedElementInfoUpdateRuleHellper
    {
        public string RuleInstanceGUID { get; set; }
        public SmartDetailsConfiguration Rule { get; set; }
        public List<InsertedElementAndPersistance> FamSymbols { get; set; }
        public FamilySymbol InsertedFramilySymbol { get; set; }
        public string ConfigurationName { get; set; }
        public string HostGuid { get; set; }

        public InsertedElementInfoUpdateRuleHellper()
        {
            // Placeholder GUID until the first Add replaces it.
            RuleInstanceGUID = "-1";
            FamSymbols = new List<InsertedElementAndPersistance>();
        }

        /// <summary>
        /// Metadata is overwritten on each call, so the group reflects the last added instance's
        /// symbol, rule and configuration name.
        /// </summary>
        internal void Add(FamilyInstance faminstance, IEInfo ie)
        {
            FamSymbols.Add(new InsertedElementAndPersistance(faminstance, ie));
            RuleInstanceGUID = ie.RuleInsatnceGUID;
            InsertedFramilySymbol = faminstance.Symbol;
            Rule = ie.Rule;
            ConfigurationName = ie.ConfigurationName;
        }

        /// <summary>
        /// Deletes every recorded instance in one call; any failure is swallowed and the list is
        /// left unchanged.
        /// </summary>
        public void DeleteHangers(Document doc)
        {
            try
            {
                DocumentUtils.DeleteElements(FamSymbols.Select(x => x.Faminstance).ToList(), doc);
            }
            catch
            { }
        }
    }

    public class InsertedElementAndPersistance
    {
        public Element Faminstance { get; set; }
        public IEInfo ExtendedData { get; set; }

        public InsertedElementAndPersistance(Element faminstance, IEInfo extendedData)
        {
            Faminstance = faminstance;
            ExtendedData = extendedData;
        }
    }
}
