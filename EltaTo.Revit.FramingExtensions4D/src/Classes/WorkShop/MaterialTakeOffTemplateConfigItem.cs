/*
 * Schedule-template setting for material take-off, stored in its own XML file. It reuses the base
 * class's template fields, lookup and Init, adding only a parameterless Persist and a GetConfig
 * that are bound to that fixed file name.
 */
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public class MaterialTakeOffTemplateConfigItem : ScheduleTemplateConfigItem
{
    /// <summary>
    /// Called through a reference of this type, Persist() binds here rather than to the base
    /// overload, so it writes MaterialTakeOffTemplate.xml instead of PartListTemplate.xml.
    /// </summary>
    public void Persist()
    {
        try
        {
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                ApplicationData.SerializeXmlWithPath(this, AssemblyViewConfig.GetPathToMetricImperial("MaterialTakeOffTemplate.xml"));
            }
            else
            {
                ApplicationData.SerializeXml(this, "MaterialTakeOffTemplate.xml");
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// When the flag is set, the metric/imperial file replaces the plain file's result even if it
    /// yields null. The default falls back to the base InitDefault, which sets the same template
    /// name as the part-list default.
    /// </summary>
    public static MaterialTakeOffTemplateConfigItem GetConfig(Document doc)
    {
        try
        {
            MaterialTakeOffTemplateConfigItem? pc = ApplicationData.DeserializeXml(typeof(MaterialTakeOffTemplateConfigItem), "MaterialTakeOffTemplate.xml") as MaterialTakeOffTemplateConfigItem;
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
            {
                string saveToPath = AssemblyViewConfig.GetPathToMetricImperial("MaterialTakeOffTemplate.xml");
                pc = ApplicationData.DeserializeXml(typeof(MaterialTakeOffTemplateConfigItem), saveToPath) as MaterialTakeOffTemplateConfigItem;
            }

            if (pc != null)
            {
                pc.Init(doc);
                return pc;
            }
        }
        catch
        {
        }

        MaterialTakeOffTemplateConfigItem config = new MaterialTakeOffTemplateConfigItem();
        config.InitDefault();
        config.Init(doc);
        return config;
    }

    public MaterialTakeOffTemplateConfigItem()
    {
    }
}
