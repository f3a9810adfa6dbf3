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

        public FieldBuilder SetSpec(ForgeTypeId specTypeId)
        {
            SpecTypeId = specTypeId;
            return this;
        }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation ?? string.Empty;
            return this;
        }
    }
}
