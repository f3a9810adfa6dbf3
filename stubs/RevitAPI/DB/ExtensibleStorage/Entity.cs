// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Entity, the values of a schema's fields kept on an element.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity : APIObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// An invalid entity, as an element without data of a schema gives.
        /// </summary>
        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new ArgumentNullException(nameof(schema));
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public T Get<T>(Field field) => Get<T>(field?.FieldName);

        /// <summary>
        /// The field's value; an unset field gives its default (an empty map or array for those).
        /// </summary>
        public T Get<T>(string fieldName)
        {
            var field = CheckField(fieldName);
            if (_values.TryGetValue(field.FieldName, out object value))
                return (T)CopyValue(value);
            if (field.KeyType != null)
                return (T)(object)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
            if (typeof(T) == typeof(string))
                return (T)(object)string.Empty;
            return default(T);
        }

        public void Set<T>(Field field, T value) => Set(field?.FieldName, value);

        public void Set<T>(string fieldName, T value)
        {
            var field = CheckField(fieldName);
            _values[field.FieldName] = CopyValue(value);
        }

        internal Entity Copy()
        {
            var copy = Schema == null ? new Entity() : new Entity(Schema);
            foreach (var pair in _values)
                copy._values[pair.Key] = CopyValue(pair.Value);
            return copy;
        }

        private Field CheckField(string fieldName)
        {
            if (Schema == null)
                throw new InvalidOperationException("The entity is not valid.");
            return Schema.GetField(fieldName) ?? throw new ArgumentException("The schema has no field " + fieldName + ".");
        }

        /// <summary>
        /// Maps are kept and handed out as copies, as the host does.
        /// </summary>
        private static object CopyValue(object value)
        {
            if (value is IDictionary map)
            {
                var copy = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(map.GetType().GetGenericArguments()));
                foreach (DictionaryEntry pair in map)
                    copy[pair.Key] = pair.Value;
                return copy;
            }
            return value;
        }
    }
}
