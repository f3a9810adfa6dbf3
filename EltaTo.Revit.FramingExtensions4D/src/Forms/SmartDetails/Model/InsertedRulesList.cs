/*
 * Holds one rule's insertion record for a host: the rule, its instance and family symbol ids, its
 * detail configuration and the unique ids of the elements it inserted.
 */
using EltaTo.ElementUtils;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public class InsertedRulesList
{
    public string RuleInsatnceGUID { get; set; }
    public SDRule Rule { get; set; }
    public string InsertedFramilySymbolGUID { get; set; }
    public List<string> InsertedElementGUIDS { get; set; }
    public ConfigurationNameAndGuid DetailsConfigurationId = new ConfigurationNameAndGuid();


    public List<Element> GetInsertedDetails(Document doc)
    {
        try
        {
            if (doc != null && this.InsertedElementGUIDS != null)
            {
                // Ids that no longer resolve, or resolve to invalid elements, are dropped; a null
                // document or id list, or an exception, gives an empty list.
                return this.InsertedElementGUIDS.Select(doc.GetElement).Where(e => e != null && e.IsValidObject).ToList();
            }
            return new List<Element>();
        }
        catch { }
        return new List<Element>();
    }
}
