// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Schema, a registered layout of fields that
// entities on elements follow. Schemas live for the session, as in the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema : APIObject
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields;

        internal Schema(Guid guid, string name, string vendorId, string documentation, AccessLevel readAccess, AccessLevel writeAccess, Guid applicationGuid, IEnumerable<FieldBuilder> fields)
        {
            GUID = guid;
            SchemaName = name;
            VendorId = vendorId;
            Documentation = documentation;
            ReadAccessLevel = readAccess;
            WriteAccessLevel = writeAccess;
            ApplicationGUID = applicationGuid;
            _fields = fields.Select(f => new Field(this, f)).ToList();
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public string VendorId { get; }

        public string Documentation { get; }

        public AccessLevel ReadAccessLevel { get; }

        public AccessLevel WriteAccessLevel { get; }

        public Guid ApplicationGUID { get; }

        public bool IsValidObject => Registered.ContainsKey(GUID);

        public static Schema Lookup(Guid guid) => Registered.TryGetValue(guid, out Schema schema) ? schema : null;

        public static IList<Schema> ListSchemas() => Registered.Values.ToList();

        public Field GetField(string fieldName) => _fields.FirstOrDefault(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => _fields.ToList();

        /// <summary>
        /// Read and write access are always granted in this stub, whatever access levels the schema
        /// was built with, unlike Revit, which can deny them to other vendors or applications.
        /// </summary>
        public bool ReadAccessGranted() => true;

        public bool WriteAccessGranted() => true;

        internal static void Register(Schema schema) => Registered[schema.GUID] = schema;
    }
}
