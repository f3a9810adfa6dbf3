/*
 * Stores a LayoutCurve on a Revit element through an extensible-storage map field, in the same way
 * the static panel schema does. Here the GUID, name, documentation and field name are instance
 * properties, so one class serves several schemas. The two factories create a paneling instance
 * and a framing instance with different GUIDs, so their data stays apart on the same element.
 * Inside the map the value always sits under the literal key "LayoutCurveInfo", whatever FieldName
 * is. GetOrCreateSchema registers the schema on first save. GetSchema, used for reads and deletes,
 * never does. Every storage method swallows exceptions.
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
    public class LayoutCurvePersistanceSchema
    {
        public Guid SchemaGuid { get; set; }
        public string SchemaName { get; set; }
        public string Documentation { get; set; }
        public string FieldName { get; set; }

        /// <summary>
        /// Uses the instance properties, so they must be set before the first save. Called only
        /// after Lookup finds no schema with SchemaGuid.
        /// </summary>
        private Schema CreateSchema()
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(SchemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("NORSATIA");

            schemaBuilder.SetSchemaName(SchemaName);

            if (Documentation != null)
            {
                schemaBuilder.SetDocumentation(Documentation);
            }

            // The field is named after FieldName and maps string to string.
            // GetLayoutCurveInfoFromElement reads it back as IDictionary<string, string>.
            FieldBuilder fieldBuilder = schemaBuilder.AddMapField(FieldName, typeof(string), typeof(string));
            fieldBuilder.SetDocumentation(Documentation);

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Null when the schema is not registered or the lookup throws.
        /// </summary>
        public Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid);
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Registers the schema if it is missing. Returns null if building or looking it up throws.
        /// </summary>
        public Schema GetOrCreateSchema()
        {
            try
            {
                Schema schema = Schema.Lookup(SchemaGuid);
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
        /// Removes only this instance's schema entity. An element that also holds the other layout
        /// schema keeps that data.
        /// </summary>
        public void DeleteAllFrom(Element element)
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
        /// True when the element holds a valid entity of this schema. The map key is not checked.
        /// </summary>
        public bool HasHostInfo(Element element)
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
        /// Reuses an existing valid entity and its map, so other keys are kept, and upserts only
        /// "LayoutCurveInfo". For the framing schema this means the field "FramingLayoutCurveInfo"
        /// holds the map {"LayoutCurveInfo": xml}. Like any element write, it needs an open
        /// transaction. Failures are swallowed.
        /// </summary>
        public void SaveInfo(Element element, LayoutCurve info)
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
                    var data = SerializationUtils.Serializer.SerializeXml(info);
                    // The key is this fixed literal, not FieldName, and
                    // GetLayoutCurveInfoFromElement reads the same literal.
                    if (dat.ContainsKey("LayoutCurveInfo"))
                    {
                        dat["LayoutCurveInfo"] = data;
                    }
                    else
                    {
                        dat.Add("LayoutCurveInfo", data);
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
        /// Null for a null element, a missing schema or entity, an absent key or XML that does not
        /// deserialize to LayoutCurve.
        /// </summary>
        public LayoutCurve GetLayoutCurveInfoFromElement(Element element)
        {
            LayoutCurve result = null;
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
                            // The field is looked up by name here, and by Field object in
                            // SaveInfo.
                            var data = entity.Get<IDictionary<string, string>>(FieldName);

                            try
                            {
                                // A missing key throws inside this try and leaves result null.
                                result = SerializationUtils.Serializer.DeserializeXml(data["LayoutCurveInfo"], typeof(LayoutCurve), true) as LayoutCurve;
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

        /// <summary>
        /// Preset whose FieldName matches the map key.
        /// </summary>
        public static LayoutCurvePersistanceSchema CreatePanelingLayoutCurveDataSchema()
        {
            var result = new LayoutCurvePersistanceSchema()
            {
                SchemaGuid = new Guid("6940A09D-46EF-43DF-B021-7BDB05EF7A7D"),
                SchemaName = "Tools4Revit_LayoutCurveInfo",
                Documentation = "Schema for Layout Curve Information.",
                FieldName = "LayoutCurveInfo"
            };

            return result;
        }

        /// <summary>
        /// Preset with its own GUID and field name. It shares the map key "LayoutCurveInfo" with
        /// the paneling preset.
        /// </summary>
        public static LayoutCurvePersistanceSchema CreateFramigLayoutCurveDataSchema()
        {
            var result = new LayoutCurvePersistanceSchema()
            {
                SchemaGuid = new Guid("C1E87DE3-3A42-4623-97DA-2FF16F4A78EE"),
                SchemaName = "Tools4Revit_FramingLayoutCurveInfo",
                Documentation = "Schema for Framing Layout Curve Information.",
                FieldName = "FramingLayoutCurveInfo"
            };

            return result;
        }
    }
}
