// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder, a field being added to a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
        internal FieldBuilder(string fieldName, Type valueType, Type keyType)
        {
            FieldName = fieldName;
            ValueType = valueType;
            KeyType = keyType;
        }

        internal string FieldName { get; }

        internal Type ValueType { get; }

        internal Type KeyType { get; }

        internal string Documentation { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }
    }
}
