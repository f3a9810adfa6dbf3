/*
 * Supplies the list of smart-assembly dimensioning configurations, cached under two keys: one for
 * lists whose dimension types were filled from a document and one for lists built without a
 * document. The inner builder reads base info from the workshop config repository and adds default
 * configurations when the repository is empty. It fills dimension types only when a document is
 * given. Defaults come from example XML files in the component library's Metric folder and are
 * persisted before being returned.
 */
using EltaTo.CollectionExtensions;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities.AppDomainUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public static class SmartAssembliesCache
{
    /// <summary>
    /// The key depends only on whether doc is null, so every non-null document shares one cache
    /// entry.
    /// </summary>
    public static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFull(Document doc = null)
    {
        if (doc != null)
            return CacheManager.Get("SmartAssembliesDimensionConfigurations", () =>
            {
                return GetAllDimensioningConfigsFullInner(doc);
            });
        else
            return CacheManager.Get("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled", () =>
            {
                return GetAllDimensioningConfigsFullInner(doc);
            });
    }

    /// <summary>
    /// Rebuilds the list unconditionally and overwrites the entry under the key matching doc.
    /// </summary>
    public static void RefreshDimensioningConfigsCache(Document doc = null)
    {
        if (doc != null)
            CacheManager.Set("SmartAssembliesDimensionConfigurations", GetAllDimensioningConfigsFullInner(doc));
        else
            CacheManager.Set("SmartAssembliesDimensionConfigurations-NoDimensionTypesFilled",  GetAllDimensioningConfigsFullInner(doc));
    }

    
    private static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFullInner(Document doc = null)
    {
        var repository = AssemblyWorkshopConfigRepository.GetRepository();

        var res = repository.GetConfigBaseInfo();

        // Defaults are appended after the base info only when the repository holds no
        // configurations at all.
        if (!repository.Configurations.Any()) res.AddRange(CreateDefaultConfigurations());

        //init dimension type
        if (doc != null) ConfigManagerWorkShop.InitDimensionTypes(res, doc);

        return res;
    }

    public static List<SmartAssembliesSettingsVM> CreateDefaultConfigurations()
    {
        var cfgs = GetDefaultConfigurationFromLibrary();

        // If no library example loaded, a single placeholder configuration is persisted and
        // returned, so the result is never empty.
        if (cfgs.Any())
            cfgs.ForEachExt(c => { c.Persist(""); });
        else
        {
            var c = new SmartAssembliesSettingsVM();
            c.ConfigurationName = "-- Select Configuration --";
            c.Persist("SelectConfiguration");
            cfgs.Add(c);
        }

        return cfgs;
    }


    private static List<SmartAssembliesSettingsVM> GetDefaultConfigurationFromLibrary()
    {
        var examplePath = Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"),
            "Example Dimensioning.xml");

        var cfg = ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), examplePath) as
            SmartAssembliesSettingsVM;


        var sdimExamplePath = Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"),
            "Example with Sdim.xml");

        var cfgSdim = ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), sdimExamplePath) as
            SmartAssembliesSettingsVM;

        List<SmartAssembliesSettingsVM> res = new();

        // The Sdim example is added first, so it comes before the plain example in the result.
        if (cfgSdim != null) res.Add(cfgSdim);


        if (cfg != null) res.Add(cfg);

        // Numbered files are tried only when neither named example loaded. Counting from 1, for
        // example "1Example Dimensioning.xml" and then "2Example Dimensioning.xml", the loop stops
        // at the first number whose file is missing or does not deserialize, so with files 1, 2
        // and 4 present only 1 and 2 are read.
        if (cfgSdim == null && cfg == null)
        {
            var i = 1;
            SmartAssembliesSettingsVM c;
            do
            {
                c = null;
                var numberedExamplePath = Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"),
                    i + "Example Dimensioning.xml");
                i++;

                if (File.Exists(numberedExamplePath))
                {
                    c = ApplicationData.DeserializeXml(typeof(SmartAssembliesSettingsVM), numberedExamplePath) as
                        SmartAssembliesSettingsVM;
                    if (c != null) res.Add(c);
                }
            } while (c != null);
        }

        return res;
    }
}
