using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.ElementUtils.ExtensibleStorageUtils
{
    /// <summary>
    /// Schemas of one text field, readable and writable by everyone.
    /// </summary>
    public static class SchemaUtils
    {
        /// <summary>
        /// The schema of the guid when the host already holds it, otherwise a new one holding the one
        /// text field.
        /// </summary>
        public static Schema GetOrCreateSchema(string schemaName, Guid schemaGuid, string fieldName, string documentation)
        {
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema != null)
            {
                return schema;
            }

            SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetVendorId("NORSATIA");
            schemaBuilder.SetSchemaName(schemaName);
            if (documentation != null)
            {
                schemaBuilder.SetDocumentation(documentation);
            }

            FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(fieldName, typeof(string));
            fieldBuilder.SetDocumentation(documentation);

            return schemaBuilder.Finish();
        }
    }
}
