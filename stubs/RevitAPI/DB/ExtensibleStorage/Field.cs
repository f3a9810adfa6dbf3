// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Field, a named, typed slot of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field : APIObject
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.FieldName;
            ContainerType = builder.ContainerType;
            ValueType = builder.ValueType;
            KeyType = builder.KeyType;
            Documentation = builder.Documentation;
            SubSchemaGUID = builder.SubSchemaGUID;
            SpecTypeId = builder.SpecTypeId;
        }

        public string FieldName { get; }

        public ContainerType ContainerType { get; }

        public Type ValueType { get; }

        public Type KeyType { get; }

        public string Documentation { get; }

        public Schema Schema { get; }

        public Guid SubSchemaGUID { get; }

        /// <summary>
        /// Always true in this stub, unlike Revit, where it turns false once the object is no
        /// longer valid.
        /// </summary>
        public bool IsValidObject => true;

        private ForgeTypeId SpecTypeId { get; }
    }
}
