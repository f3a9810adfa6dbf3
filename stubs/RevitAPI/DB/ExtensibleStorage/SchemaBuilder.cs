// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder, builds a schema once per guid and session.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();
        private AccessLevel _readAccessLevel = AccessLevel.Public;
        private AccessLevel _writeAccessLevel = AccessLevel.Vendor;
        private string _vendorId;
        private string _schemaName;
        private string _documentation;

        public SchemaBuilder(Guid guid)
        {
            _guid = guid;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel accessLevel)
        {
            _readAccessLevel = accessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel accessLevel)
        {
            _writeAccessLevel = accessLevel;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            _vendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            _schemaName = schemaName;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            _documentation = documentation;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            var field = new FieldBuilder(fieldName, fieldType, null);
            _fields.Add(field);
            return field;
        }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            var field = new FieldBuilder(fieldName, valueType, keyType);
            _fields.Add(field);
            return field;
        }

        /// <summary>
        /// Builds and registers the schema; a second schema of the same guid throws, and so does
        /// a schema without vendor id or name.
        /// </summary>
        public Schema Finish()
        {
            if (string.IsNullOrWhiteSpace(_vendorId) || string.IsNullOrWhiteSpace(_schemaName))
                throw new InvalidOperationException("A schema needs a vendor id and a name.");
            var schema = new Schema(_guid, _schemaName, _vendorId, _documentation, _readAccessLevel, _writeAccessLevel);
            foreach (var f in _fields)
                schema.AddField(new Field(schema, f.FieldName, f.ValueType, f.KeyType, f.Documentation));
            Schema.Register(schema);
            return schema;
        }
    }
}
