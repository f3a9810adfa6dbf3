/*
 * Stores one XML-serialized object per DataStorage element under the schema from HipValleySchema.
 * The field holds a string dictionary, and the object sits under a key equal to FieldName. Persist
 * writes or overwrites that entry. GetAllPersisted returns only the objects that deserialize,
 * while GetAllDataStoragesWithEntities pairs every matching storage with its value so that callers
 * can delete the storage itself.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Utilities;
using EltaTo.Utilities.SerializationUtils;
using System.Collections.Generic;
using System.Collections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyPeristance : HipValleySchema
    {
        /// <summary>
        /// Reuses the storage's existing entity and map when one is present, so other keys already
        /// in the map are kept. Only the FieldName entry is replaced, and SetEntity writes the
        /// whole entity back.
        /// </summary>
        public static void Persist<T>(Document doc, T info, DataStorage dataStorage)
        {
            var schema = GetOrCreateSchema();
            var entity = new Entity(schema);
            var existingEntity = dataStorage.GetEntity(schema);
            IDictionary<string, string> map = new Dictionary<string, string>();

            var field = schema.GetField(FieldName);

            if (existingEntity.IsValid())
            {
                entity = existingEntity;
                map = entity.Get<IDictionary<string, string>>(field);
            }

            // The dictionary key is the same string as the schema field name.
            if (map.ContainsKey(FieldName))
            {
                map[FieldName] = Serializer.SerializeXml(info);
            }
            else
            {
                map.Add(FieldName, Serializer.SerializeXml(info));
            }

            entity.Set(field, map);
            dataStorage.SetEntity(entity);
        }

        /// <summary>
        /// Never returns null. An entity that is invalid, throws, or deserializes to null is
        /// skipped without an error, so the result can be shorter than the number of storages
        /// found.
        /// </summary>
        public static List<T> GetAllPersisted<T>(Document doc)
        {
            List<T> result = new List<T>();

            try
            {
                var schemaEntities = DataStorageUtils.GetSchemaEntities(doc, GetOrCreateSchema());
                if (!CollectionUtils.IsNullOrEmptyIList(schemaEntities))
                {
                    foreach (var schemaEntity in schemaEntities)
                    {
                        try
                        {
                            if (schemaEntity == null || !schemaEntity.IsValid())
                            {
                                continue;
                            }

                            var map = schemaEntity.Get<IDictionary<string, string>>(FieldName);
                            try
                            {
                                T t = (T)Serializer.DeserializeXml(map[FieldName], typeof(T), true);
                                if (t != null)
                                {
                                    result.Add(t);
                                }
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }
        
        
        
        /// <summary>
        /// Returns default(T), null for class types, when the field is absent or the XML cannot be
        /// deserialized.
        /// </summary>
        private static T GetEntityValue<T>(Entity entity)
        {
            try
            {
                IDictionary<string, string> map = entity.Get<IDictionary<string, string>>(FieldName);
                try
                {
                    return (T)Serializer.DeserializeXml(map[FieldName], typeof(T), true);
                }
                catch
                {
                }
            }
            catch
            {
            }

            return default(T);
        }
        
        
        /// <summary>
        /// Unlike GetAllPersisted, this keeps entries whose value came back as default(T).
        /// Exceptions from the storage lookup are not caught here.
        /// </summary>
        public static List<DataStorageAndEntityAndValue<T>> GetAllDataStoragesWithEntities<T>(Document doc)
        {
            List<DataStorageAndEntityAndValue<T>> result = new List<DataStorageAndEntityAndValue<T>>();
            
            var dataStragesWithEntities = DataStorageUtils.GetSchemaDataStoragesWithEntities(doc, GetOrCreateSchema());
            dataStragesWithEntities.ForEach(x =>
            {
                result.Add(new DataStorageAndEntityAndValue<T>(x, GetEntityValue<T>(x.Entity)));
            });

            return result;
        }
    }
    
    /// <summary>
    /// Pairs a deserialized value with the DataStorage and entity it came from, so a caller can act
    /// on the value and then delete its storage.
    /// </summary>
    public class DataStorageAndEntityAndValue<T>
    {
        private DataStorageAndEntity _dataStorageAndEntity;
        private T _value;

        public DataStorageAndEntity StorageAndEntity { get => _dataStorageAndEntity; set => _dataStorageAndEntity = value; }
        public T Value { get => _value; set => _value = value; }

        public DataStorageAndEntityAndValue(DataStorageAndEntity dataStorageAndEntity, T value)
        {
            _dataStorageAndEntity = dataStorageAndEntity;
            _value = value;
        }
    }
}
