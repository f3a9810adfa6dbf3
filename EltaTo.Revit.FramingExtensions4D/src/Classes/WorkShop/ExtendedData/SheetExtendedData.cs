/*
 * Tracks the legend views that have been copied onto a sheet, as a list of ViewTemplateConfigItem
 * entries serialized to XML and kept in an Extensible Storage map on the sheet element.
 * SheetDataPersistance provides the schema, created on first write and only looked up when
 * reading. Add records a view at most once, DeleteViewPortsNotPresentInPassedViews drops the
 * viewports and entries of views no longer wanted, and PersistOn writes the list back. Changes
 * made by Add or the delete method stay in memory until PersistOn is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData {

    using static EltaTo.ElementUtils.DocumentUtils;

    /// <summary>
    /// Defines a schema with public read and write access and one string-to-string map field,
    /// shared by the write and read paths of SheetExtendedData.
    /// </summary>
    public static class SheetDataPersistance
    {
        // Identifiers for our Schema Builder
        private static Guid _schemaGuid = new Guid("30566526-2DB7-441C-82B9-C8A4AA8545C4");
        private static string _schemaName = "t4r_SheetInfo";
        private static string _documentation = "Schema for assembly sheets created with t4r tools.";
        private static string _fieldName = "SheetInfo";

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

    public class SheetExtendedData {
        List<ViewTemplateConfigItem> copiedViews = new List<ViewTemplateConfigItem>();
        public List<ViewTemplateConfigItem> CopiedViews { get { return copiedViews; } set { copiedViews = value; } }

        public SheetExtendedData() { }

        /// <summary>
        /// Same merge pattern as the other persisters: the element's existing entity and map are
        /// reused when valid, so other keys survive. Unlike AssemblyViewInfo there is no cache, and
        /// any exception is swallowed.
        /// </summary>
        public void PersistOn(Element element) {
            try {
                Schema schema = SheetDataPersistance.GetOrCreateSchema();
                if(schema != null) {
                    Entity entity = new Entity(schema);

                    Entity ent = element.GetEntity(schema);
                    IDictionary<string, string> dict = new Dictionary<string, string>();
                    Field fldFiler = schema.GetField(SheetDataPersistance.FieldName);
                    if(ent.IsValid()) {
                        entity = ent;
                        dict = entity.Get<IDictionary<string, string>>(fldFiler);
                    }

                    if(dict.ContainsKey(SheetDataPersistance.FieldName)) {
                        dict[SheetDataPersistance.FieldName] = Serializer.SerializeXml(this);
                    }
                    else dict.Add(SheetDataPersistance.FieldName, Serializer.SerializeXml(this));

                    entity.Set<IDictionary<string, string>>(fldFiler, dict);

                    element.SetEntity(entity);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns null, not an empty object, when the schema is not registered, the sheet has no
        /// valid entity, the key is missing (the indexer throws and the inner catch swallows it) or
        /// the XML cannot be deserialized.
        /// </summary>
        public static SheetExtendedData GetPersisted(Element element) {
            SheetExtendedData info = null;

            try {
                if(element != null) {
                    Schema schema = SheetDataPersistance.GetSchema();

                    if(schema != null) {
                        Entity entity = element.GetEntity(schema);

                        if(entity != null && entity.IsValid()) {
                            IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(SheetDataPersistance.FieldName);

                            try {
                                info = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(dict[SheetDataPersistance.FieldName], typeof(SheetExtendedData), true) as SheetExtendedData;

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
        /// Each entry's template is first resolved against all legends in the project, which
        /// GetViewTemplate then depends on. The loop runs backwards so RemoveAt(i) does not shift
        /// entries not yet visited.
        /// </summary>
        public void DeleteViewPortsNotPresentInPassedViews(ViewSheet sheet, List<View> viewsToCopyFromTemplate) {
            try {
                if(CopiedViews.Count > 0) {
                    var legends = LegendConfigItem.GetAllLegendsInProject(sheet.Document, false);
                    CopiedViews.ForEach(x => {
                        x.SetAllViewTemplates(sheet.Document, legends, x.AssViewType);
                    });

                    // Example: entries [A, B, C] and a passed list holding only B's view; i=2
                    // removes C, i=1 keeps B, i=0 removes A, leaving [B]. Entries whose view
                    // cannot be resolved are kept, and an exception partway through stops the loop
                    // with earlier removals already done.
                    for(int i = CopiedViews.Count - 1; i >= 0; i--) {
                        var copyingConfig = CopiedViews[i];
                        var copiedPreviously = copyingConfig.GetViewTemplate(sheet.Document);
                        if(copiedPreviously != null && !viewsToCopyFromTemplate.Any(x => x.Id == copiedPreviously.Id)) {
                            var vP = SheetUtilities.GetViewport(copiedPreviously, sheet);
                            if(vP != null) DeleteElement(vP);
                            CopiedViews.RemoveAt(i);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// A null view is ignored. The duplicate check compares each stored entry's resolved view
        /// id with the new view's id, so the same view is not recorded twice; new entries are
        /// always stored with the Legend view type.
        /// </summary>
        public void Add(View vToCopy) {
            try {
                if(vToCopy != null) {
                    if(!CopiedViews.Any(x => { var template = x.GetViewTemplate(vToCopy.Document); return template != null && template.Id == vToCopy.Id; }))
                        CopiedViews.Add(new ViewTemplateConfigItem(RevitAssemblyViewType.Legend, vToCopy, false));
                }
            }
            catch { }
        }
    }
}
