/*
 * Defines the Revit Extensible Storage schema that holds hip/valley insertion records. The schema
 * has one string-to-string map field named "Info", with public read and write access. GetSchema
 * only looks the schema up by GUID, while GetOrCreateSchema builds the schema when the lookup
 * finds nothing. Both return null if anything throws, so callers must handle null.
 */
using EltaTo.Utilities;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.BimCore.Models;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleySchema
    {
        /// <summary>
        /// Static and settable, so it is shared by every lookup and creation in the process.
        /// </summary>
        private static Guid _schemaGuid = new Guid("59BC8DF2-7168-4697-9F00-F18AAEC47B03");
        private static readonly string _schemaName = "t4r_RoofHipValleyInfo";
        private static readonly string _documentation = "Schema for inserted hip/valley rafter info";

        private static readonly string _fieldName = "Info";


        public static string FieldName { get => _fieldName; }
        /// <summary>
        /// Changing the GUID points later lookups and creation at a different schema; entities
        /// stored under the previous GUID are then not found through this class.
        /// </summary>
        public static Guid SchemaGuid { get => _schemaGuid; set => _schemaGuid = value; }


        /// <summary>
        /// The builder's GUID, access levels, name and single map field make up the schema
        /// definition, which is finished here and registered under _schemaGuid.
        /// </summary>
        private static Schema CreateSchema()
        {
            var schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
            schemaBuilder.SetVendorId("NORSATIA");
            schemaBuilder.SetSchemaName(_schemaName);
            if (_documentation != null)
            {
                schemaBuilder.SetDocumentation(_documentation);
            }
            
            
            // Keys and values are both strings, so record contents must be serialized to text to
            // be stored in this field.
            schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string))
               .SetDocumentation(_documentation);

            return schemaBuilder.Finish();
        }


        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(_schemaGuid);
            }
            catch { }
            return null;
        }


        public static Schema GetOrCreateSchema()
        {
            try
            {
                // Looks the schema up first, so it is created only when no schema with this GUID
                // is registered yet.
                Schema schema = Schema.Lookup(_schemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }
                return schema;
            }
            catch { }
            return null;
        }


    }
}
