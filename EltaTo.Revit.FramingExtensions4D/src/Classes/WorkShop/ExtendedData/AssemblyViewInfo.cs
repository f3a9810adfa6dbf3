/*
 * Stores metadata about an assembly view (view type, layer type, template id, config item and
 * makeshift flag) on a Revit element as XML inside an Extensible Storage string-to-string map, and
 * reads it back. PersistOn serializes the whole object into one map entry keyed by the field name,
 * reusing any entity already on the element, and then caches the instance under the element's
 * UniqueId when UseCache is set. GetPersisted looks in that cache first and only falls back to
 * GetPersistedInner, which deserializes the entry from storage. AssemblyViewInfoDataPersistance
 * supplies the schema, creating it on write while reads only look it up.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {
    //### Class for KEEPING INFO about ELEMENTS

    public class AssemblyViewInfo {
        public RevitAssemblyViewType AssemblieViewType = RevitAssemblyViewType.Invalid;

        public FrameLayerType LayerType;
        public AssemblyViewInfo hostView;


        public long ViewTemplateId = -1;

        public int ScheduleTemplateId = -1;

        public AssemblyViewConfigItem AssemblyViewConfigItem;

        public bool _isMakeshiftAssemblyView = false;
        public bool IsMakeshiftAssemblyView {
            get { return _isMakeshiftAssemblyView; }
            set { _isMakeshiftAssemblyView = value; }
        }

        public static bool UseCache = true;

        public AssemblyViewInfo() { }

        /// <summary>
        /// When the passed item is not already an AssemblyViewConfigItem, a new one is built that
        /// copies only ViewTemplate, view type and ViewNumber, so any other data on the source item
        /// is not kept. ViewTemplateId stays at -1 when the item has no template.
        /// </summary>
        public AssemblyViewInfo(IViewConfigItem assemblyViewConfigItem, bool isMakeshifAssembly = false) {
            this.IsMakeshiftAssemblyView = isMakeshifAssembly;

            AssemblyViewConfigItem item = assemblyViewConfigItem as AssemblyViewConfigItem;
            if(item == null)
                item = new AssemblyViewConfigItem() { ViewTemplate = assemblyViewConfigItem.ViewTemplate, AssemblieViewType = assemblyViewConfigItem.AssemblieViewType, ViewNumber = assemblyViewConfigItem.ViewNumber };

            this.AssemblyViewConfigItem = item;

            this.AssemblieViewType = assemblyViewConfigItem.AssemblieViewType;
            if(assemblyViewConfigItem.ViewTemplate != null)
                this.ViewTemplateId = assemblyViewConfigItem.ViewTemplate.ViewTemplateID;
            this.LayerType = assemblyViewConfigItem.LayerType;
        }



        /// <summary>
        /// Starts from a new entity and an empty map, and switches to the element's existing entity
        /// and its map when one is valid, so other keys already in the map are kept. The map key is
        /// the same string as the field name. Any exception is swallowed, so a failed write returns
        /// silently.
        /// </summary>
        public void PersistOn(Element element) {
            try {
                Schema schema = AssemblyViewInfoDataPersistance.GetOrCreateSchema();
                if(schema != null) {
                    Entity entity = new Entity(schema);

                    Entity ent = element.GetEntity(schema);
                    IDictionary<string, string> dict = new Dictionary<string, string>();
                    Field fldFiler = schema.GetField(AssemblyViewInfoDataPersistance.FieldName);
                    if(ent.IsValid()) {
                        entity = ent;
                        dict = entity.Get<IDictionary<string, string>>(fldFiler);
                    }

                    if(dict.ContainsKey(AssemblyViewInfoDataPersistance.FieldName)) {
                        dict[AssemblyViewInfoDataPersistance.FieldName] = Serializer.SerializeXml(this);
                    }
                    else dict.Add(AssemblyViewInfoDataPersistance.FieldName, Serializer.SerializeXml(this));

                    entity.Set<IDictionary<string, string>>(fldFiler, dict);

                    element.SetEntity(entity);
                    // The cache entry is set only after SetEntity has returned, so a write that
                    // throws leaves the cache unchanged. The key is the element's UniqueId with
                    // "AssemblyViewInfo" appended.
                    if(UseCache) Cache.GlobalCache.CacheManager.Set(element.UniqueId + "AssemblyViewInfo", this);
                }
            }
            catch { }
        }

        public static AssemblyViewInfo GetPersisted(Element element) {
            AssemblyViewInfo info = null;

            try {
                if(element != null) {
                    // With the cache on, GetPersistedInner is passed as the loader for this key,
                    // so the stored XML is read through the cache rather than directly on each
                    // call.
                    if(UseCache) return Cache.GlobalCache.CacheManager.Get<AssemblyViewInfo>(element.UniqueId + "AssemblyViewInfo", () => { return GetPersistedInner(element); });
                    return GetPersistedInner(element);
                }
            }
            catch { }
            return info;
        }
        /// <summary>
        /// Uses GetSchema rather than GetOrCreateSchema, so reading never creates the schema.
        /// Returns null when the schema is not registered, the element has no valid entity, the map
        /// lacks the key (the indexer throws and the inner catch swallows it) or deserialization
        /// fails.
        /// </summary>
        static AssemblyViewInfo GetPersistedInner(Element element) {
            AssemblyViewInfo info = null;

            try {
                if(element != null) {
                    Schema schema = AssemblyViewInfoDataPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = element.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(AssemblyViewInfoDataPersistance.FieldName);

                            try {
                                info = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(dict[AssemblyViewInfoDataPersistance.FieldName], typeof(AssemblyViewInfo), true) as AssemblyViewInfo;

                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return info;
        }

        /// <summary>
        /// Hands the full template list to the config item's template before resolving it, and
        /// returns an empty string when there is no config item or template, the template cannot be
        /// found, or anything throws.
        /// </summary>
        internal string GetViewTemplateName(Document document, List<ElementAndIdAndName> AllTemplates) {
            try {
                if(AssemblyViewConfigItem != null && AssemblyViewConfigItem.ViewTemplate != null) {
                    AssemblyViewConfigItem.ViewTemplate.SetAllViewTemplates(document, AllTemplates, AssemblyViewConfigItem.AssemblieViewType);
                    var view = AssemblyViewConfigItem.ViewTemplate.GetTemplate(document);
                    if(view != null) return view.Name;
                }
            }
            catch { }
            return "";
        }

    }

    /// <summary>
    /// Defines a schema with public read and write access and a single string-to-string map field,
    /// used by AssemblyViewInfo for both writing and reading.
    /// </summary>
    public static class AssemblyViewInfoDataPersistance {
        // Identifiers for our Schema Builder
        private static Guid _schemaGuid = new Guid("DFCEA917-D086-4591-827B-3EFE1152086F");
        private static string _schemaName = "tools4Revit_AssemblyViewInfo";
        private static string _documentation = "Schema for assmebly views created with tools4Revit tools.";
        private static string _fieldName = "ViewInfo";

        public static string FieldName { get { return _fieldName; } }


        /// <summary>
        ///     This method creates the schema
        /// </summary>
        /// <returns></returns>
        private static Schema CreateSchema() {
            SchemaBuilder builder = new SchemaBuilder(_schemaGuid);

            // Set "Access Level" for Schema
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("NORSATIA");
            builder.SetSchemaName(_schemaName);
            // The documentation string is only set when it is not null; the map field below sets
            // it unconditionally.
            if(_documentation != null)
                builder.SetDocumentation(_documentation);

            builder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);

            return builder.Finish();
        }

        /// <summary>
        ///     This method returns the schema belonging to this add-in
        /// </summary>
        /// <returns></returns>
        public static Schema GetSchema() {
            try {
                return Schema.Lookup(_schemaGuid);
            }
            catch(Exception) { }
            return null;
        }

        public static Schema GetOrCreateSchema() {
            try {
                var schema = Schema.Lookup(_schemaGuid);
                if(schema == null) schema = CreateSchema();
                return schema;
            }
            catch(Exception) { }
            return null;
        }
    }
}
