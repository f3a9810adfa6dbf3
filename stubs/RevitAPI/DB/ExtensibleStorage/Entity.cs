// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Entity, values of a schema's fields, stored
// on an element by Element.SetEntity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity : APIObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Exceptions.ArgumentNullException(nameof(schema));
        }

        public Entity(Guid guid)
            : this(Schema.Lookup(guid) ?? throw new Exceptions.ArgumentException("No schema has this GUID."))
        {
        }

        public Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (KeyValuePair<string, object> value in other._values)
                _values[value.Key] = Copy(value.Value);
        }

        public Schema Schema { get; }

        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

        public bool IsValid() => Schema != null;

        public bool IsValidObject => true;

        /// <summary>
        /// Read and write access always pass in this stub; Revit checks the schema's read and write
        /// access levels against the calling add-in.
        /// </summary>
        public bool ReadAccessGranted() => true;

        public bool WriteAccessGranted() => true;

        public T Get<T>(string fieldName) => Get<T>(FieldOf(fieldName));

        public T Get<T>(Field field)
        {
            Check(field);
            // A stored value of a type other than T gives the field's empty value here, while
            // Revit throws ArgumentException when T does not match the field's type.
            if (_values.TryGetValue(field.FieldName, out object value) && value is T typed)
                return (T)Copy(typed);
            return EmptyValue<T>(field);
        }

        public T Get<T>(string fieldName, ForgeTypeId unitTypeId) => ConvertOut(Get<T>(fieldName), unitTypeId);

        public T Get<T>(Field field, ForgeTypeId unitTypeId) => ConvertOut(Get<T>(field), unitTypeId);

        public void Set<T>(string fieldName, T value) => Set(FieldOf(fieldName), value);

        public void Set<T>(Field field, T value)
        {
            Check(field);
            _values[field.FieldName] = Copy(value);
        }

        public void Set<T>(string fieldName, T value, ForgeTypeId unitTypeId) => Set(fieldName, ConvertIn(value, unitTypeId));

        public void Set<T>(Field field, T value, ForgeTypeId unitTypeId) => Set(field, ConvertIn(value, unitTypeId));

        public void Clear(string fieldName) => Clear(FieldOf(fieldName));

        public void Clear(Field field)
        {
            Check(field);
            _values.Remove(field.FieldName);
        }

        private Field FieldOf(string fieldName)
        {
            if (Schema == null)
                throw new Exceptions.InvalidOperationException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new Exceptions.ArgumentException("The schema has no field " + fieldName + ".");
        }

        private void Check(Field field)
        {
            if (Schema == null)
                throw new Exceptions.InvalidOperationException("The entity is not valid.");
            if (field == null || field.Schema.GUID != Schema.GUID)
                throw new Exceptions.ArgumentException("The field does not belong to the entity's schema.");
        }

        private static T EmptyValue<T>(Field field)
        {
            Type type = typeof(T);
            if (type == typeof(string))
                return (T)(object)string.Empty;
            if (type == typeof(ElementId))
                return (T)(object)ElementId.InvalidElementId;
            if (type == typeof(XYZ))
                return (T)(object)XYZ.Zero;
            if (type == typeof(UV))
                return (T)(object)UV.Zero;
            if (type == typeof(Entity))
                return (T)(object)new Entity();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                return (T)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(type.GetGenericArguments()));
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
                return (T)Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
            return default(T);
        }

        private static object Copy(object value)
        {
            switch (value)
            {
                case Entity entity:
                    return new Entity(entity);
                case IDictionary dictionary:
                    var mapCopy = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(dictionary.GetType().GetGenericArguments()));
                    foreach (DictionaryEntry entry in dictionary)
                        mapCopy[entry.Key] = Copy(entry.Value);
                    return mapCopy;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(list.GetType().GetGenericArguments()));
                    foreach (object item in list)
                        listCopy.Add(Copy(item));
                    return listCopy;
                default:
                    return value;
            }
        }

        private static T ConvertOut<T>(T value, ForgeTypeId unitTypeId) =>
            value is double d ? (T)(object)UnitUtils.ConvertFromInternalUnits(d, unitTypeId) : value;

        private static T ConvertIn<T>(T value, ForgeTypeId unitTypeId) =>
            value is double d ? (T)(object)UnitUtils.ConvertToInternalUnits(d, unitTypeId) : value;
    }
}
