// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Field, one named value of a schema.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field : APIObject
    {
        internal Field(Schema schema, string fieldName, Type valueType, Type keyType, string documentation)
        {
            Schema = schema;
            FieldName = fieldName;
            ValueType = valueType;
            KeyType = keyType;
            Documentation = documentation;
        }

        public Schema Schema { get; }

        public string FieldName { get; }

        public Type ValueType { get; }

        /// <summary>
        /// The key type of a map field; null for a simple field.
        /// </summary>
        public Type KeyType { get; }

        public string Documentation { get; }
    }
}
