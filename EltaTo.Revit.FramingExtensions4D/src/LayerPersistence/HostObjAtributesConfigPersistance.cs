using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingExtensions4D.LayerPersistence
{
    /// <summary>
    /// The extensible storage schema under which a host type (wall, floor, roof type) keeps the
    /// links of its layers to framing, sheathing and part configurations: one map field of strings.
    /// </summary>
    public static class HostObjAtributesConfigPersistance
    {
        private static readonly Guid SchemaGuid = new Guid("6B0E3C52-4D7A-4F2B-9E61-2C8A5F1D7B34");

        private const string SchemaName = "HostObjectLayerLinks";

        private const string Documentation = "Links of host type layers to configurations";

        public static string FieldName { get; } = "LinkInfo";

        /// <summary>
        /// Only looks the schema up, so reading a model that never stored links gives null.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid);
            }
            catch
            {
            }
            return null;
        }

        public static Schema GetOrCreateSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid) ?? CreateSchema();
            }
            catch
            {
            }
            return null;
        }

        private static Schema CreateSchema()
        {
            var schemaBuilder = new SchemaBuilder(SchemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(SchemaName);
            schemaBuilder.SetDocumentation(Documentation);
            schemaBuilder.AddMapField(FieldName, typeof(string), typeof(string)).SetDocumentation(Documentation);
            return schemaBuilder.Finish();
        }
    }
}
