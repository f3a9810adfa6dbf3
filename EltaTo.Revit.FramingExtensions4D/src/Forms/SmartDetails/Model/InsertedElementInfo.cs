/*
 * Stores and reads IEInfo records on Revit elements through extensible storage.
 * InsertedSmartDetailSchemaProvider supplies the schema definition.
 * InsertedSmartDetailInfoProvider reads records through its base class and writes them in
 * SetValue. GetPersisted first tries that provider, then falls back to an XML string held in the
 * older InsertedElementsInformation schema, and passes any record it finds to the connection-type
 * migrator. InsertedElementInfoUpdateHellper groups hangers by their host and later calls
 * DeleteHangers for each unique rule of each host. Most entry points swallow exceptions and report
 * failure as null, false or no action.
 */
using System;
using System.Collections.Generic;
using EltaTo.Common.Persistance.ExtendedData;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Repository.Configuration;
using EltaTo.Utilities.SerializationUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// Supplies the schema identity passed to GeneralElementSchema. Revit extensible storage
    /// identifies a schema by its GUID, so data written under one GUID is not found under another.
    /// </summary>
    public class InsertedSmartDetailSchemaProvider : IProvider<GeneralElementSchema<IEInfo>>
    {
        public GeneralElementSchema<IEInfo> Provide()
        {
            return new GeneralElementSchema<IEInfo>(
                new System.Guid("3C14D668-963C-4E46-AA3E-3787E62F1C0D"), 
            "Tools4Revit_SmartDetails_InsertedDetail_Schema", 
                "Entity for persisting inserted Smart Detail information",
                "InsertedDetailInformation");
        }
    }

    /// <summary>
    /// Reading comes from the base class, which is built with InsertedSmartDetailSchemaProvider;
    /// this class adds only the write path.
    /// </summary>
    public class InsertedSmartDetailInfoProvider : InfoFromExtendedDataSchemaProvider<IEInfo>, IValueSetter<Element, IEInfo>
    {
        public InsertedSmartDetailInfoProvider() : base(new InsertedSmartDetailSchemaProvider())
        { 
        }

        public bool SetValue(Element element, IEInfo info)
        {
            // If PersistanceSchemaProvider is null, nothing is saved, yet the method still returns
            // true.
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }
    }

    public class IEInfo
    {
        /// <summary>
        /// A field rather than a property, initialised so that a newly constructed IEInfo never has
        /// a null DetailsConfigurationId.
        /// </summary>
        public ConfigurationNameAndGuid DetailsConfigurationId = new ConfigurationNameAndGuid();
        public SmartDetailsConfiguration Rule { get; set; }
        public string RuleInsatnceGUID { get; set; }
        public InsertedElementHostInfo HostInfo { get; set; }

        public string ConfigurationName { get; set; }
        public string HostGuid { get; set; }

        /// <summary>
        /// A null element is ignored, and any exception thrown while saving is swallowed, so
        /// callers get no sign of failure. Each call creates a new InsertedSmartDetailInfoProvider.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                if (element != null)
                { 
                    var provider = new InsertedSmartDetailInfoProvider();
                   provider.SetValue(element,this);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The sequence itself must not be null, because the foreach throws outside any catch. Each
        /// element is saved separately, so one failure does not stop the rest.
        /// </summary>
        public void PersistOn(IEnumerable<Element> elements)
        {
            foreach (var element in elements)
            {
                PersistOn(element);
            }
        }

        public static bool HasIEINFOElementSchema(ElementOrLinkedElement e)
        {
            return HasIEINFOElementSchema(e?.Instance);
        }
        /// <summary>
        /// Performs a full read, including fallback and migration, on every call; true only when a
        /// record is found.
        /// </summary>
        public static bool HasIEINFOElementSchema(Element e)
        {
            if (e != null && GetPersisted(e) != null)
            {
                return true;
            }
            return false;
        }
         
        public static IEInfo GetPersisted(ElementOrLinkedElement element)
        {
            return GetPersisted(element?.Instance);
        }

        /// <summary>
        /// Returns null when the element is null, when no record exists in either storage form, or
        /// when any exception occurs.
        /// </summary>
        public static IEInfo GetPersisted(Element element)
        {
            IEInfo result = null;
            try
            {
                if (element != null)
                {
                    result = new InsertedSmartDetailInfoProvider().Provide(element);  
                    if (result == null)
                    {
                        // Used only when the current provider returns nothing for this element.
                        result = GetIEInfoObsoleteWay(element);
                    } 
                    if (result != null)
                    {
                        // Runs for records from either source. The same object is returned
                        // afterwards, so migration takes effect only through changes made to that
                        // object.
                        MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(result);
                    }
                }
            }
            catch
            {
            }

            return result;
        }
        /// <summary>
        /// Reads an entity of the older schema whose field holds a string dictionary; the
        /// dictionary entry holds the IEInfo as XML.
        /// </summary>
        private static IEInfo GetIEInfoObsoleteWay(Element element)
        {
            IEInfo result = null;
            try
            {
                Schema schema = GetObsoleteSchema();
                if (schema != null)
                {
                    var entity = element.GetEntity(schema);
                    if (entity != null && entity.IsValid())
                    {
                        // InsertedElementsInformation.FieldName is used both as the entity field
                        // name and as the dictionary key.
                        var d = entity.Get<IDictionary<string, string>>(InsertedElementsInformation.FieldName);
                        try
                        {
                            // A missing key or XML that fails to deserialize throws inside this
                            // inner try, so the result stays null.
                            result = Serializer.DeserializeXml(d[InsertedElementsInformation.FieldName],
                                typeof(IEInfo), true) as IEInfo;
                        }
                        catch
                        {
                        }
                    }

                }
            }
            catch
            {
            }

            return result;
        }

        private static Schema GetObsoleteSchema()
        { 
            return InsertedElementsInformation.GetSchema();
        }
    }

    /// <summary>
    /// Records which element an inserted detail is attached to, by UniqueId, and whether that
    /// element comes from a linked model.
    /// </summary>
    public class InsertedElementHostInfo
    {
        /// <summary>
        /// Instances made with the parameterless constructor keep the value "0" until Guid is set.
        /// </summary>
        private string guid = "0";

        public InsertedElementHostInfo()
        {
        }

        /// <summary>
        /// host and host.Instance must be non-null; the host's UniqueId is stored as Guid.
        /// </summary>
        public InsertedElementHostInfo(ElementOrLinkedElement host)
        { 
            Guid = host.Instance.UniqueId;
            IsLinked = host.IsLinked();
        }

        public string Guid
        {
            get => guid;
            set => guid = value;
        }

        public bool IsLinked { get; set; }
    }

    /// <summary>
    /// Collects hangers into one InsertedElementInfoHostUpdateHellper per host element before
    /// Update acts on them.
    /// </summary>
    public class InsertedElementInfoUpdateHellper
    {
        public List<InsertedElementInfoHostUpdateHellper> HostRules { get; set; }
        public InsertedElementInfoUpdateHellper()
        {
            HostRules = new List<InsertedElementInfoHostUpdateHellper>();
        }
        /// <summary>
        /// Hangers for which GetHost returns null are skipped, and exceptions are swallowed, so
        /// such a hanger is simply not collected.
        /// </summary>
        public void Add(FamilyInstance hanger, IEInfo ie)
        {
            try
            {
                var host = FamilyInstanceExtensions.GetHost(hanger);
                if (host != null)
                {
                    var info = FindOrCreateNew(host);
                    info.Add(hanger, ie);
                }
            }
            catch
            {
            }
        }

        private InsertedElementInfoHostUpdateHellper FindOrCreateNew(Element host)
        {
            // Hosts are matched by UniqueId, so two Element objects for the same host share one
            // entry. The search is linear over HostRules.
            var result = HostRules.Find(x => x.Host!= null && x.Host.UniqueId == host.UniqueId);
            if (result == null)
            {
                result = new InsertedElementInfoHostUpdateHellper();
                result.Host = host;
                HostRules.Add(result);
            }
            return result;

        }
        /// <summary>
        /// A single try surrounds both loops, so an exception from one DeleteHangers call skips
        /// every rule and host after it.
        /// </summary>
        public void Update(Document doc)
        {
            try
            { 
               foreach (var hostRule in HostRules)
               {
                   foreach (var rule in hostRule.UniqueRules)
                   { 
                       rule.DeleteHangers(doc); 
                   } 
               }
            }
            catch
            {
            }
        }
    }
}
