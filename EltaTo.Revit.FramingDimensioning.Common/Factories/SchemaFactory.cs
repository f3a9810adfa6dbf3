using System;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Creates the schema of an entity repository: one map field "name" from an item's GUID to its
    /// text. The schema GUID comes from the repository name, so the same name always finds the
    /// same schema and data written before.
    /// </summary>
    public class SchemaFactory
    {
        public const string FieldName = "name";

        private readonly string _name;

        public SchemaFactory(string name)
        {
            _name = name;
        }

        public Schema Create()
        {
            var schemaId = GetSchemaId(_name);
            var schema = Schema.Lookup(schemaId);
            if (schema != null)
                return schema;

            var builder = new SchemaBuilder(schemaId);
            builder.SetSchemaName(_name);
            builder.AddMapField(FieldName, typeof(Guid), typeof(string));
            return builder.Finish();
        }

        private static Guid GetSchemaId(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("SmartDimensions." + name)));
            }
        }
    }
}
