/*
 * Links detail elements in a Revit model to the host element they were placed on, and keeps a
 * record for each configuration of which rule inserted which elements. IHInfo is itself the record
 * for one primary configuration and also holds a list of extra configuration records. It writes
 * itself as XML into an extensible storage string map on the host, or through
 * LinkedHostSmartDetailsPersister when the host is linked. Reading it back runs migrators and
 * initializes each configuration. SmartDetailHost pairs a host with that record, and static
 * helpers prune stale rules or delete inserted elements, optionally cascading to details hosted on
 * those details. Most storage and delete paths swallow exceptions and yield null or do nothing.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Configuration;



namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{

    /// <summary>
    /// Bundles one inserted detail with its persisted IEInfo, the host it sits on, the same detail
    /// seen as a host for further details, and the configuration record it belongs to.
    /// </summary>
    public class InsertedDetailAndHost
    {
        public Element Detail;
        public IEInfo DetailInfo;
        public SmartDetailHost DetailHostInfo;
        public SmartDetailHost DetailAsHostForOtherDetailsInfo;
        public InsertedSmartDetailsByConfig DetailsInsertionGroupInHost;

        public InsertedDetailAndHost(IEInfo detailInfo
            , SmartDetailHost hostInfoInfo
            , InsertedSmartDetailsByConfig detailsInsertionGroupInHost
            , Element detail, SmartDetailHost detailAsHostForOtherDetailsInfo)
        {
            DetailInfo = detailInfo;
            DetailHostInfo = hostInfoInfo;
            DetailsInsertionGroupInHost = detailsInsertionGroupInHost;
            Detail = detail;
            DetailAsHostForOtherDetailsInfo = detailAsHostForOtherDetailsInfo;
        }

        /// <summary>
        /// Prefers matching by the rule instance GUID in DetailInfo, and falls back to searching
        /// rule GUID lists for the detail's UniqueId only when no info exists and the element is
        /// still valid. Any exception, including a null Detail with null DetailInfo, yields null.
        /// </summary>
        public InsertedRulesList GetDetailRuleInHost() 
        {
            InsertedRulesList rule = null;
            try
            {
                if (DetailInfo != null)                
                {
                    rule = DetailsInsertionGroupInHost?.InsertedElementsToHost.Find(x => x.RuleInsatnceGUID == DetailInfo.RuleInsatnceGUID);
                }
                else if (Detail.IsValidObject)
                {
                    rule = DetailsInsertionGroupInHost?.GetRuleByInsertedDetail(Detail?.UniqueId);
                }
            }
            catch { }

            return rule;
        }        
    }

    /// <summary>
    /// Pairs a host (local or linked) with its in-memory IHInfo and the project document that
    /// linked-host storage is resolved against.
    /// </summary>
    public class SmartDetailHost
    {
        public ElementOrLinkedElement Host;
        public IHInfo HostInfo;
        public Document CurrentProjectDocument;

        public SmartDetailHost(ElementOrLinkedElement host, IHInfo hostInfo, Document currentProjectDocument)
        {
            CurrentProjectDocument = currentProjectDocument;
            Host = host;
            HostInfo = hostInfo;
        }

        /// <summary>
        /// Two null sides compare equal, so a missing host info and a missing instance also return
        /// true.
        /// </summary>
        public bool IsHostInfoIdEqualToHostElementId()
        {
            return HostInfo?.HostInfo?.UId == Host?.Instance?.UniqueId;
        }

        /// <summary>
        /// Does nothing when HostInfo is null.
        /// </summary>
        public void Persist()
        {
            HostInfo?.PersistOn(Host);
        }

        /// <summary>
        /// Replaces HostInfo with the stored copy and drops unsaved edits; HostInfo becomes null
        /// when nothing is stored or reading fails.
        /// </summary>
        public void Refresh()
        {
            HostInfo = IHInfo.GetPersisted(Host);
        }
    }

    public class SmartDetailHostAndInsertedSmartDetailByConfig
    {
        public SmartDetailHost SmartDetailHost;
        public InsertedSmartDetailsByConfig InsertedSmartDetailsByConfig;

        public SmartDetailHostAndInsertedSmartDetailByConfig(SmartDetailHost smartDetailHost, InsertedSmartDetailsByConfig insertedSmartDetailsByConfig)
        {
            this.SmartDetailHost = smartDetailHost;
            this.InsertedSmartDetailsByConfig = insertedSmartDetailsByConfig;
        }
    }

    /// <summary>
    /// One configuration's record: the rule entries with the GUIDs of the elements they inserted,
    /// the configuration itself, its id and a list of element ids.
    /// </summary>
    public class InsertedSmartDetailsByConfig
    {
        public List<InsertedRulesList> InsertedElementsToHost { get; set; } = new List<InsertedRulesList>();
        public List<long> SystemElements { get; set; } = new List<long>();

        public InsertedSmartDetailsByConfig() { }

        public SmartDetailsConfiguration SmartDetailsConfiguration { get; set; }
        public Guid RuleConfigId { get; set; }

        /// <summary>
        /// Assigns the other object's list instances rather than copies, so later edits through
        /// either object show in both.
        /// </summary>
        public void SetFrom (InsertedSmartDetailsByConfig insertedDetailsWithConfig)
        {
            InsertedElementsToHost = insertedDetailsWithConfig.InsertedElementsToHost;
            SmartDetailsConfiguration = insertedDetailsWithConfig.SmartDetailsConfiguration;
            RuleConfigId = insertedDetailsWithConfig.RuleConfigId;
            SystemElements = insertedDetailsWithConfig.SystemElements;
        }

        /// <summary>
        /// Flattens the elements of every rule into one list; each rule resolves its own elements
        /// against doc.
        /// </summary>
        public List<Element> GetInsertedDetails(Document doc)
        {
            List<Element> result = new List<Element>();
            if (InsertedElementsToHost != null)
            {
                foreach (var insertedRule in InsertedElementsToHost)
                {
                    result.AddRange(insertedRule.GetInsertedDetails(doc));
                }
            }
            return result;
        }

        public bool ContainsDetail( string detailUid)
        {
            return GetRuleByInsertedDetail(detailUid) != null;
        }

        /// <summary>
        /// Returns the first rule whose GUID list contains detailUid; null lists and null rule
        /// entries count as no match.
        /// </summary>
        public InsertedRulesList GetRuleByInsertedDetail( string detailUid)
        {
            return InsertedElementsToHost?.Find(x => x?.InsertedElementGUIDS?.Contains(detailUid) ?? false);
        }

    }

    /// <summary>
    /// Host-side record: its inherited members hold the primary configuration and its rules, and
    /// SmartDetailsConfigurations holds any further ones.
    /// </summary>
    public class IHInfo : InsertedSmartDetailsByConfig
    {
        /// <summary>
        /// Holds the XML of the configuration of the host most recently persisted.
        /// </summary>
        [XmlIgnore]
        public static XDocument SmartDetailsConfigurationXmlCache;        
        
        /// <summary>
        /// Extra configuration records beyond the primary one held in this object's own inherited
        /// members.
        /// </summary>
        public List<InsertedSmartDetailsByConfig> SmartDetailsConfigurations = new List<InsertedSmartDetailsByConfig>();
        public IHInfo()
        {
            InsertedElementsToHost = new List<InsertedRulesList>();
            SystemElements = new List<long>();
        }

        public InsertedHostInfo HostInfo { get; set; }
        public ElementGravityPoint ElementGravityPoint { get; set; }

        /// <summary>
        /// The primary configuration when set, otherwise the first extra record's configuration.
        /// </summary>
        public SmartDetailsConfiguration GetDefaultSmartDetailsConfigutationFromHost()
        {
           return GetAllSmartDetailConfigurations().FirstOrDefault();
        }

        /// <summary>
        /// After this, GetAllInsertedConfigurations no longer includes this object, because it is
        /// listed only while its own SmartDetailsConfiguration is non-null.
        /// </summary>
        public void ClearSmartDetailsConfigutations()
        {
            GetAllInsertedConfigurations().ForEach(x=> x.SmartDetailsConfiguration = null);
        }
        /// <summary>
        /// Linked hosts are stored through the persister bound to the current project document;
        /// local hosts get an entity on the element.
        /// </summary>
        public void PersistOn(ElementOrLinkedElement element)
        {
            if (element.IsLinked())
            {
                new LinkedHostSmartDetailsPersister(element.CurrentProjectDocument).Persist(this, element);
            }
            else
            {
                PersistOn(element.Instance);
            }
        }

        /// <summary>
        /// Creates the schema when needed, reuses an existing entity and its map so other keys
        /// survive, and writes this object's XML under InsertedElementsInformation.FieldName.
        /// Errors are swallowed.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                if (element != null)
                {
                    var schema = GetSchema(createIfNotExisting: true);

                    if (schema != null)
                    {
                        Entity ent = new Entity(schema);
                        var currEntity = element.GetEntity(schema);
                        IDictionary<string, string> data = new Dictionary<string, string>();
                        Field field = schema.GetField(InsertedElementsInformation.FieldName);

                        if (currEntity.IsValid())
                        {
                            ent = currEntity;
                            data = ent.Get<IDictionary<string, string>>(field);
                        }

                        // The configuration is serialized on its own and kept in the static cache,
                        // which then holds the last persisted configuration or null.
                        SmartDetailsConfigurationXmlCache = SmartDetailsConfiguration != null
                            ? XDocument.Parse(EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(SmartDetailsConfiguration)) : null;
                        var smartDetailsConfigurationTmp = SmartDetailsConfiguration;
                        // Clearing the property keeps the configuration out of this object's XML;
                        // its own XML is added as a child of the root, and the property is
                        // restored before writing.
                        SmartDetailsConfiguration = null; //Seperate configuration to another record
                        var thisInfoAsXML = XDocument.Parse(EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
                        if (SmartDetailsConfigurationXmlCache != null)
                            thisInfoAsXML.Root.Add(SmartDetailsConfigurationXmlCache.Root);
                        SmartDetailsConfiguration = smartDetailsConfigurationTmp;
                        // Overwrites the key if it already exists, so repeated persists replace
                        // the record instead of failing on a duplicate key.
                        if (data.ContainsKey(InsertedElementsInformation.FieldName))
                            data[InsertedElementsInformation.FieldName] = thisInfoAsXML.ToString();
                        else
                            data.Add(InsertedElementsInformation.FieldName, thisInfoAsXML.ToString());
                        ent.Set(field, data);
                        element.SetEntity(ent);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Never returns null; a host without a readable record gets an empty IHInfo.
        /// </summary>
        public static IHInfo GetPersistedOrNew(Element element)
        {
            var info = GetPersisted(element);
            return info ?? new IHInfo();
        }

        /// <summary>
        /// Linked hosts are looked up by the instance UniqueId through the persister; everything
        /// else, including a null wrapper, reads the entity directly.
        /// </summary>
        public static IHInfo GetPersisted(ElementOrLinkedElement element)
        {
            if (element?.IsLinked() == true)
            {
                return new LinkedHostSmartDetailsPersister(element.CurrentProjectDocument).GetPersisted(element.Instance.UniqueId);
            }
            else
            {
                return GetPersistedInner(element?.Instance);
            }
        }

        /// <summary>
        /// Wraps the element with DetailSettings.doc as the current project document before
        /// dispatching.
        /// </summary>
        public static IHInfo GetPersisted(Element element)
        {
            return GetPersisted(new ElementOrLinkedElement(element, DetailSettings.doc));
        }

        /// <summary>
        /// Reads without creating the schema, so a model that never stored records returns null.
        /// After deserializing it runs both migrators and then initializes every configuration.
        /// </summary>
        private static IHInfo GetPersistedInner(Element element)
        {
            IHInfo info = null;
            try
            {
                if (element != null)
                {
                    Schema schema = GetSchema(createIfNotExisting: false);
                    if (schema != null)
                    {
                        var entity = element.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            // A missing key, malformed XML or a failed cast ends in the catch and
                            // yields null.
                            info = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(entity.Get<IDictionary<string, string>>(InsertedElementsInformation.FieldName)[InsertedElementsInformation.FieldName], typeof(IHInfo), true) as IHInfo;
                            SmartDetailsConfigurationMigrator.Migrate(info);
                            MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(info);
                            info?.GetAllSmartDetailConfigurations().ForEach(config => config.InitalizeConfiguration());
                        }
                    }
                }
            }
            catch { }

            return info;
        }

        /// <summary>
        /// HostInfo of the result may be null when nothing is stored.
        /// </summary>
        public static SmartDetailHost GetPersisteDetailHost(Element element)
        {
            ElementOrLinkedElement elementOrLinkedElement = new ElementOrLinkedElement(element, DetailSettings.doc);
            return new SmartDetailHost(elementOrLinkedElement, GetPersisted(elementOrLinkedElement), DetailSettings.doc);
        }

        public static bool HasExtendedData(Element e)
        {            
            return SmartDetailsConfiguration.GetPersistedSmartDetailsConfigurationFromHost(e) != null;
        }


        /// <summary>
        /// A linked host loses both its record in the persister and any entity on the instance
        /// itself; a local host loses only the entity.
        /// </summary>
        public static void DeleteEntity(SmartDetailHost host)
        {
            if (host != null)
            {
                if (host.Host?.IsLinked() == true)
                {
                    new LinkedHostSmartDetailsPersister(host.CurrentProjectDocument).Delete(host.Host?.Instance?.UniqueId);
                }
            }

            DeleteEntity(host?.Host.Instance);
        }

        /// <summary>
        /// Failures, including a null element or a missing schema, are swallowed.
        /// </summary>
        private static void DeleteEntity(Element e)
        {
            try
            {
                e.DeleteEntity(GetSchema(createIfNotExisting: false));
            }
            catch { }
        }

        /// <summary>
        /// Reads never create the schema; only writes pass true.
        /// </summary>
        private static Schema GetSchema(bool createIfNotExisting = false)
        {
            if (createIfNotExisting)
                return InsertedElementsInformation.GetOrCreateSchema();
            return InsertedElementsInformation.GetSchema();
        }



        /// <summary>
        /// Walks the rules in reverse and drops each one whose GUIDs no longer resolve at all, or
        /// whose resolved elements carry no IEInfo naming hostUid. The list in ih is changed in
        /// place.
        /// </summary>
        public static void UpdateRules(Document doc, string hostUid, ref InsertedSmartDetailsByConfig ih)
        {
            bool HostUidExists = false;
            int resolvedCount = 0;
            List<InsertedRulesList> toDelete = new List<InsertedRulesList>();
            // resolvedCount starts at the GUID count and drops once per GUID that no longer resolves,
            // so it reaches 0 only when all components are gone.
            for (int i = ih.InsertedElementsToHost.Count - 1; i >= 0; i--)
            {
                resolvedCount = ih.InsertedElementsToHost[i].InsertedElementGUIDS.Count();
                foreach (var guid in ih.InsertedElementsToHost[i].InsertedElementGUIDS)
                {
                    var insertedElem = CollectorUtils.GetElement(doc, guid);
                    if (insertedElem == null)
                    {
                        resolvedCount--;
                    }
                    IEInfo insertedInfo = IEInfo.GetPersisted(insertedElem);
                    if (insertedInfo != null && hostUid == insertedInfo.HostInfo.Guid)
                    {
                        HostUidExists = true;
                    }

                }
                // Example: a rule with 3 GUIDs where 2 elements were deleted ends with
                // resolvedCount 1, and is kept only if the remaining element's IEInfo host Guid
                // equals hostUid.
                if (resolvedCount == 0 || !HostUidExists)
                {
                    toDelete.Add(ih.InsertedElementsToHost[i]);
                }

                // Reset so one rule's host match is not carried into the next rule.
                HostUidExists = false;
            }

            // Removal runs after all rules have been scanned, so the indexes used in the loop stay
            // valid.
            if (toDelete.Count > 0)
            {
                foreach (var del in toDelete)
                {
                    ih.InsertedElementsToHost.Remove(del);
                }
            }
        }

        /// <summary>
        /// Only configurations returned by GetAllInsertedConfigurations are processed, and nothing
        /// is persisted afterwards; the caller must persist the host if the cleared lists should be
        /// stored.
        /// </summary>
        public static void DeleteInsertedElementsFromHost(SmartDetailHost host, 
            Action<SmartDetailHost> deleteHostedDetailsOnElement = null)
        {
            if (host.HostInfo == null)
                return;

            foreach (var result in host.HostInfo.GetAllInsertedConfigurations())
            {
                DeleteElementOfInsertedConfiguration(result, host.CurrentProjectDocument, deleteHostedDetailsOnElement);
            }
        }


        /// <summary>
        /// Sorts rules in place by tab index and deletes each rule's still-existing elements in
        /// that order. When a callback is given, it first runs on every deleted element that has a
        /// stored host record, and on those elements' supported-category subcomponents. The rule
        /// list is cleared at the end.
        /// </summary>
        public static void DeleteElementOfInsertedConfiguration(InsertedSmartDetailsByConfig result, Document doc, Action<SmartDetailHost> deleteHostedDetailsOnElement = null)
        {
            SortByTabIndex ryleInsertionOrderComparer = new SortByTabIndex();
            result.InsertedElementsToHost.Sort(ryleInsertionOrderComparer);

            foreach (var insertedRule in result.InsertedElementsToHost)
            {
                var elements = GetRuleElements(insertedRule, doc);


                if (deleteHostedDetailsOnElement != null)
                {
                    try
                    {
                        // Lazy query, evaluated only when ForEachExt enumerates, so it sees the
                        // elements before they are deleted below.
                        var detailsHostedOnDetail = elements
                                                    .SelectMany(x => FamilyInstanceExtensions.GetSubComponents(x as FamilyInstance))
                                                    .Where(SmartDetailSupportedCategories.IsCategorySupported)
                                                    .Select(GetPersisteDetailHost)
                                                    .Where(x => x.HostInfo != null);
                        
                        // An exception in the callback stops the remaining callbacks for this
                        // rule, but the rule's elements are still deleted.
                        elements.Select(GetPersisteDetailHost)
                                                    .Where(x => x.HostInfo != null)
                                                    .Concat(detailsHostedOnDetail)
                                                    .ForEachExt(deleteHostedDetailsOnElement);
                    }
                    catch { }
                }


                //Delete Elements
                DocumentUtils.DeleteElements(elements, doc);
            }
            // Cleared only after every rule's elements were handed to DeleteElements.
            result.InsertedElementsToHost.Clear();
        }

        /// <summary>
        /// GUIDs that no longer resolve in doc are skipped, so the list can be shorter than the
        /// GUID list.
        /// </summary>
        public static List<Element> GetRuleElements(InsertedRulesList rule, Document doc)
        {
            List<Element> result = new List<Element>();
            foreach (string guid in rule.InsertedElementGUIDS)
            {
                Element elem = CollectorUtils.GetElement(doc, guid);
                if (elem != null)
                {
                    result.Add(elem);
                }
            }
            return result;
        }

        /// <summary>
        /// Unresolved GUIDs are skipped; only stored-record lists are untouched here.
        /// </summary>
        public static void DeleteInsertedElementsFromHostByGuids(List<string> instancesGuids, Document document)
        {
            List<Element> elementsToDelte = new List<Element>();
            foreach (var guid in instancesGuids)
            {
                Element elem = CollectorUtils.GetElement(document, guid);
                if (elem != null)
                {
                    elementsToDelte.Add(elem);
                }
                
            }
            DocumentUtils.DeleteElements(elementsToDelte, document);
        }

        #region Multiple SmartDetails

        public SmartDetailsConfiguration GetSmartDetailsConfiguration(ConfigurationNameAndGuid detailsConfigurationId)
        {
            return GetInsertedSmartDetailsByConfig(detailsConfigurationId)?.SmartDetailsConfiguration;
        }

        /// <summary>
        /// Checks the primary configuration first, then the extra records, and finally maps a
        /// configuration with a blank name and GUID to this object. Null input returns null.
        /// </summary>
        public InsertedSmartDetailsByConfig GetInsertedSmartDetailsByConfig(IConfiguration config)
        {
            if (config != null)
            {
                if (IsConfigurationsEqual(config, SmartDetailsConfiguration))
                {
                    return this;
                }
                var configuration = SmartDetailsConfigurations.FirstOrDefault(x => IsConfigurationsEqual(x.SmartDetailsConfiguration, config));
                if (configuration != null) 
                    return configuration;

                if (IsEmptyConfig(config))
                {
                    return this;
                }
            }

            return null;
        }


        /// <summary>
        /// Searches the primary record (only when its configuration is set) and the extra records
        /// for one listing the detail's UniqueId.
        /// </summary>
        public InsertedSmartDetailsByConfig GetInsertedSmartDetailsByConfig(Element detail)
        {
            if (detail != null)
            {                
                return GetAllInsertedConfigurations().Find(x=> x.ContainsDetail(detail.UniqueId));
            }
            return null;
        }

        private bool IsEmptyConfig(IConfiguration config)
        {
            return config != null && string.IsNullOrWhiteSpace(config.ConfigurationName) && string.IsNullOrWhiteSpace(config.GUID);
        }

        /// <summary>
        /// Matching records are overwritten through SetFrom, so the existing object stays in the
        /// list; the primary configuration is not compared here.
        /// </summary>
        public void AddSmartDetailConfiguration(InsertedSmartDetailsByConfig insertedDetailsWithConfig)
        {
            int index = SmartDetailsConfigurations.FindIndex(x => IsConfigurationsEqual(x.SmartDetailsConfiguration, insertedDetailsWithConfig.SmartDetailsConfiguration));
            if (index != -1)
            {
                SmartDetailsConfigurations[index].SetFrom(insertedDetailsWithConfig);
            }
            else
            {
                SmartDetailsConfigurations.Add(insertedDetailsWithConfig);
            }
        }

        public bool HasDetailsWithConfiguration(IConfiguration configuration)
        {
            return configuration != null && (IsConfigurationsEqual(SmartDetailsConfiguration, configuration) || SmartDetailsConfigurations != null && SmartDetailsConfigurations.Any(x => IsConfigurationsEqual(x.SmartDetailsConfiguration, configuration)));
        }

        public bool HasAnyConfigurationsInserted()
        {
            return SmartDetailsConfiguration != null || SmartDetailsConfigurations?.Any() == true;
        }

        /// <summary>
        /// Either a matching GUID or a matching name is enough; for example "A"/"1" and "A"/"2"
        /// count as equal by name.
        /// </summary>
        public static bool IsConfigurationsEqual(IConfiguration configuration, IConfiguration otherConfiguration)
        {
            return configuration != null && otherConfiguration != null && (configuration.GUID == otherConfiguration.GUID || configuration.ConfigurationName == otherConfiguration.ConfigurationName);
        }

        /// <summary>
        /// Can contain null entries from extra records whose configuration is null.
        /// </summary>
        public List<SmartDetailsConfiguration> GetAllSmartDetailConfigurations()
        {
            List<SmartDetailsConfiguration> list = new List<SmartDetailsConfiguration>();
            if (SmartDetailsConfiguration != null)
            {
                list.Add(SmartDetailsConfiguration);
            }
            if (SmartDetailsConfigurations != null)
            {
                list.AddRange(SmartDetailsConfigurations.Select(x => x.SmartDetailsConfiguration));
            }
            return list;
        }

        /// <summary>
        /// This object is included only while its own configuration is non-null, and always first.
        /// </summary>
        public List<InsertedSmartDetailsByConfig> GetAllInsertedConfigurations()
        {
            List<InsertedSmartDetailsByConfig> list = new List<InsertedSmartDetailsByConfig>();
            if (SmartDetailsConfiguration != null)
            {
                list.Add(this);
            }
            if (SmartDetailsConfigurations != null)
            {
                list.AddRange(SmartDetailsConfigurations);
            }
            return list;
        }

        public InsertedSmartDetailsByConfig GetDefaulInsertedConfig()
        {
            return GetAllInsertedConfigurations().FirstOrDefault();
        }


        /// <summary>
        /// Empties the rule lists only; the inserted elements remain in the model.
        /// </summary>
        public void ClearInsertedElements()
        {
            GetAllInsertedConfigurations().ForEach(x=>x.InsertedElementsToHost?.Clear());
        }

        /// <summary>
        /// A matching primary is reset to defaults (null configuration, empty lists, empty Guid),
        /// and every matching extra record is also removed.
        /// </summary>
        public void RemoveInsertedSmartDetailsRecord(InsertedSmartDetailsByConfig insertedDetailsByConfig)
        {
            if (IsConfigurationsEqual(SmartDetailsConfiguration, insertedDetailsByConfig.SmartDetailsConfiguration))
            {
                SetFrom(new InsertedSmartDetailsByConfig());
            }
            SmartDetailsConfigurations.RemoveAll(x => IsConfigurationsEqual(x.SmartDetailsConfiguration, insertedDetailsByConfig.SmartDetailsConfiguration));
        }

        /// <summary>
        /// Delegates to RemoveInsertedSmartDetailsRecord, which matches on the record's own
        /// configuration.
        /// </summary>
        public void ClearInsertedSmartDetailsRecord(InsertedSmartDetailsByConfig insertedDetailsByConfig, SmartDetailsConfiguration config)
        {
            RemoveInsertedSmartDetailsRecord(insertedDetailsByConfig);
        }

        #endregion
    }
}
