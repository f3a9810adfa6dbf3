/*
 * Stores a SidePanel on a Revit element through one extensible-storage schema, serialized to XML
 * and kept in a string-to-string map field under the key equal to the field name.
 * GetOrCreateSchema registers the schema the first time SaveInfo runs. Reads, checks and deletes
 * go through GetSchema, which never registers it, so before any save they return null or false, or
 * do nothing. Each method that touches storage catches every exception and falls back to null,
 * false or no change, so callers cannot tell a failure from an empty result.
 */
using EltaTo.SplitExtentions.Models;
using EltaTo.Utilities;
using SerializationUtils = EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.SplitExtentions.Persistance.Schemas
{
    public static class CreatedPanelPersistanceSchema
    {
        /// <summary>
        /// Schema.Lookup and SchemaBuilder are both keyed on this GUID. Data written under one GUID
        /// is not found through another.
        /// </summary>
        private static Guid _schemaGuid = new Guid("0FD68E87-9BBF-4CF6-8A62-F70069A70F41");
        private static string _schemaName = "Tools4Revit_CreatedPanelInfo";
        private static string _documentation = "Schema for created panel Information.";
        /// <summary>
        /// Used both as the schema's field name and as the key inside that field's map, in SaveInfo
        /// and in GetInfoFromElement.
        /// </summary>
        private static string _fieldName = "CreatedPanelInfo";

        public static string FieldName { get => _fieldName; }

        /// <summary>
        /// Called only from GetOrCreateSchema, after Lookup has returned null. Finish registers the
        /// schema, and from then on Lookup finds it by GUID.
        /// </summary>
        private static Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("NORSATIA");
            
            schemaBuilder.SetSchemaName(_schemaName);

            if (_documentation != null)
            {
                schemaBuilder.SetDocumentation(_documentation);
            }

            // A map field with string keys and string values. It is read back as
            // IDictionary<string, string>, so the two types must match the Get calls below.
            FieldBuilder fieldBuilder = schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string));
            fieldBuilder.SetDocumentation(_documentation);

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Returns null if no schema with this GUID is registered or if the lookup throws. It never
        /// creates one.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid);
            }
            catch (Exception)
            {
                
            }
            return null;   
        }

        public static Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }
                return schema;
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Removes this schema's entity from the element. If the schema is not registered, or the
        /// element is null, nothing changes.
        /// </summary>
        public static void DeleteAllFrom(Element element)
        {
            try
            {
                Schema schema = GetSchema();
                if (schema != null)
                {
                    element.DeleteEntity(schema);
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// True only when the element is non-null, the schema is registered and the element carries
        /// a valid entity of it. The map's contents are not checked.
        /// </summary>
        public static bool HasHostInfo(Element element)
        {
            try
            {
                if (element != null)
                {
                    Schema schema = GetSchema();
                    if (schema != null)
                    {
                        var entity = element.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Reuses the element's existing entity and map, so keys other than FieldName survive.
        /// Example: the map {CreatedPanelInfo: old, K: v} becomes {CreatedPanelInfo: new, K: v}.
        /// Writing to the element changes the document, so Revit requires an open transaction, and
        /// a failure here is swallowed silently.
        /// </summary>
        public static void SaveInfo(Element element, SidePanel panelInfo)
        {
            try
            {
                Schema schema = GetOrCreateSchema();
                if (schema != null)
                {
                    Entity entity = new Entity(schema);
                    Entity elementEntity = element.GetEntity(schema);

                    IDictionary<string, string> dat = new Dictionary<string, string>();

                    Field f = schema.GetField(FieldName);

                    // If it is valid, use it instead of the new one
                    if (elementEntity.IsValid())
                    {
                        entity = elementEntity;
                        dat = entity.Get<IDictionary<string, string>>(f);
                        
                    }
                    var data = SerializationUtils.Serializer.SerializeXml(panelInfo);
                    // Upsert: replace the value if the key is present, else add it.
                    if (dat.ContainsKey(FieldName))
                    {
                        dat[FieldName] = data;
                    }
                    else
                    {
                        dat.Add(FieldName, data);
                    }

                    entity.Set(f, dat);

                    // save the entity on the element
                    element.SetEntity(entity);
                }
            }
            catch 
            {

            }

        }

        /// <summary>
        /// Returns null when the element is null, the schema is unregistered, the entity is
        /// missing, the key is absent or the XML does not deserialize to a SidePanel.
        /// </summary>
        public static SidePanel GetInfoFromElement(Element element)
        {
            SidePanel result = null;
            try
            {
                if (element != null)
                {
                    Schema schema = GetSchema();
                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            var data = entity.Get<IDictionary<string, string>>(FieldName);

                            try
                            {
                                // The inner catch covers a missing key as well as bad XML. Either
                                // way the result stays null.
                                result = SerializationUtils.Serializer.DeserializeXml(data[FieldName], typeof(SidePanel), true) as SidePanel;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

    }
}
