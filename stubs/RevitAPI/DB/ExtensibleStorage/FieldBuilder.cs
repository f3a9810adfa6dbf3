// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder, a field being added to a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder : APIObject
    {
        internal FieldBuilder(string fieldName, ContainerType containerType, Type valueType, Type keyType)
        {
            FieldName = fieldName;
            ContainerType = containerType;
            ValueType = valueType;
            KeyType = keyType;
        }

        internal string FieldName { get; }

        internal ContainerType ContainerType { get; }

        internal Type ValueType { get; }

        internal Type KeyType { get; }

        internal string Documentation { get; private set; } = string.Empty;

        internal Guid SubSchemaGUID { get; private set; }

        internal ForgeTypeId SpecTypeId { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation ?? string.Empty;
            return this;
        }

        public FieldBuilder SetSubSchemaGUID(Guid guid)
        {
            SubSchemaGUID = guid;
            return this;
        }

        public FieldBuilder SetSpec(ForgeTypeId specTypeId)
        {
            SpecTypeId = specTypeId;
            return this;
        }

        public bool NeedsUnits() => ValueType == typeof(double) || ValueType == typeof(float) || ValueType == typeof(XYZ) || ValueType == typeof(UV);
    }
}
