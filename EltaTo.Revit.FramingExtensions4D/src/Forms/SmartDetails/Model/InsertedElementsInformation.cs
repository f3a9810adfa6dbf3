using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
/// <summary>
/// DwExtensionStorage class to create schema to save the reinsert information for the Smart Details always inserted new.
/// The schema has SmartDetails insert information.
/// </summary>
public static class InsertedElementsInformation
{
    private static string _fieldName = "InsertedElementData";
    /// <summary>
    /// Get the schema field name
    /// </summary>
    public static string FieldName
    { get { return _fieldName; } }

    /// <summary>
    /// Fixed schema identity: changing this GUID makes data already stored in documents unreadable
    /// through this schema.
    /// </summary>
    private static Guid _schemaGuid = new("E43525CF-670E-4F88-87F5-EC4AC506DAA6");
    private static string _schemaName = "T4R_InsertionInformation";
    private static string _documentation = "Schema for T4R_SmartDetails/InsertElements Information.";
    private static Schema CreateSchema()
    {
        SchemaBuilder schemaBuilder = new SchemaBuilder(_schemaGuid);

        schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
        schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
        schemaBuilder.SetVendorId("AGAC");
        schemaBuilder.SetSchemaName(_schemaName);
        if (_documentation != null)
        {
            schemaBuilder.SetDocumentation(_documentation);
        }

        // Each entry maps a string key to a string value; both key and value types are fixed once
        // the schema is finished.
        schemaBuilder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);
        return schemaBuilder.Finish();
    }
    /// <summary>
    /// Get Schema to DwExtensionStorage.
    /// </summary>
    /// <returns>Returns the Schema</returns>
    public static Schema GetSchema()
    {
        try
        {
            // Returns null when no schema with this GUID is registered in the session; any
            // exception is also reported as null.
            return Schema.Lookup(_schemaGuid);
        }
        catch (Exception)
        {
        }
        return null;
    }
    /// <summary>
    /// Get or create if not existing the DwExtension Schema
    /// </summary>
    /// <returns>Returns the Schema</returns>
    public static Schema GetOrCreateSchema()
    {
        try
        {
            // Lookup first because a schema GUID can be built only once per session; building it
            // again would fail.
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
}
