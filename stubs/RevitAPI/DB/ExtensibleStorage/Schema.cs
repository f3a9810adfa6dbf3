// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Schema, the layout of the data kept on elements; schemas live for the session.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema : APIObject
    {
        private static readonly Dictionary<Guid, Schema> _schemas = new Dictionary<Guid, Schema>();

        private readonly List<Field> _fields = new List<Field>();

        internal Schema(Guid guid, string schemaName, string vendorId, string documentation,
            AccessLevel readAccessLevel, AccessLevel writeAccessLevel)
        {
            GUID = guid;
            SchemaName = schemaName;
            VendorId = vendorId;
            Documentation = documentation;
            ReadAccessLevel = readAccessLevel;
            WriteAccessLevel = writeAccessLevel;
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public string VendorId { get; }

        public string Documentation { get; }

        public AccessLevel ReadAccessLevel { get; }

        public AccessLevel WriteAccessLevel { get; }

        /// <summary>
        /// The schema of the guid built in this session, or null.
        /// </summary>
        public static Schema Lookup(Guid guid) => _schemas.TryGetValue(guid, out Schema schema) ? schema : null;

        /// <summary>
        /// The field of the name, or null.
        /// </summary>
        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => _fields.ToList();

        internal void AddField(Field field) => _fields.Add(field);

        internal static void Register(Schema schema)
        {
            if (_schemas.ContainsKey(schema.GUID))
                throw new InvalidOperationException("A schema with this guid already exists.");
            _schemas[schema.GUID] = schema;
        }
    }
}
