// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder, builds and registers a schema.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder : APIObject
    {
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();
        private readonly Guid _guid;
        private string _name = string.Empty;
        private string _vendorId = string.Empty;
        private string _documentation = string.Empty;
        private AccessLevel _readAccess = AccessLevel.Public;
        private AccessLevel _writeAccess = AccessLevel.Public;
        private Guid _applicationGuid = Guid.Empty;

        public SchemaBuilder(Guid guid)
        {
            _guid = guid;
        }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            if (!AcceptableName(schemaName))
                throw new Exceptions.ArgumentException("The schema name is not acceptable.");
            _name = schemaName;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            _vendorId = vendorId ?? string.Empty;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            _documentation = documentation ?? string.Empty;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            _readAccess = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            _writeAccess = writeAccessLevel;
            return this;
        }

        /// <summary>
        /// Any value type is accepted in this stub, unlike Revit, which throws for types that
        /// extensible storage does not support.
        /// </summary>
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Simple, fieldType, null));

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new FieldBuilder(fieldName, ContainerType.Map, valueType, keyType));

        public static bool AcceptableName(string name) =>
            !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_') && name.All(c => char.IsLetterOrDigit(c) || c == '_');

        public bool Ready() => _name.Length > 0;

        public Schema Finish()
        {
            if (Schema.Lookup(_guid) != null)
                throw new Exceptions.InvalidOperationException("A schema with this GUID already exists.");
            var schema = new Schema(_guid, _name, _vendorId, _documentation, _readAccess, _writeAccess, _applicationGuid, _fields);
            Schema.Register(schema);
            return schema;
        }

        private FieldBuilder Add(FieldBuilder field)
        {
            if (!AcceptableName(field.FieldName) || _fields.Any(f => f.FieldName == field.FieldName))
                throw new Exceptions.ArgumentException("The field name is not acceptable or already used: " + field.FieldName);
            _fields.Add(field);
            return field;
        }
    }
}
