using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Factories;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository
{
    /// <summary>
    /// Items kept on one element, in the "name" map field of the schema's entity: each item under
    /// the GUID the key function gives it, as its text (a string as it is, anything else as XML).
    /// Without a schema provider the dimension repository's schema is used.
    /// </summary>
    public class EntityRepository<T> : ISaveRepository<T>, IGetRepositoryWithMaybe<T>
    {
        private readonly IProvider<Element> _elementProvider;
        private readonly IProvider<Schema> _schemaProvider;
        private readonly Func<T, Guid> _keyProvider;

        public EntityRepository(IProvider<Element> elementProvider, Func<T, Guid> keyProvider)
            : this(elementProvider, null, keyProvider)
        {
        }

        public EntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<T, Guid> keyProvider)
        {
            _elementProvider = elementProvider;
            _schemaProvider = schemaProvider;
            _keyProvider = keyProvider;
        }

        /// <summary>
        /// Adds the item, replacing one with the same key.
        /// </summary>
        public void Save(T item)
        {
            var element = _elementProvider.Provide();
            var schema = GetSchema();
            var map = ReadMap(element, schema);
            map[_keyProvider(item)] = Serialize(item);

            var entity = new Entity(schema);
            entity.Set<IDictionary<Guid, string>>(SchemaFactory.FieldName, map);
            element.SetEntity(entity);
        }

        public List<T> Get()
        {
            return ReadMap(_elementProvider.Provide(), GetSchema()).Values.Select(Deserialize).ToList();
        }

        /// <summary>
        /// Finds the item by the text of its key GUID.
        /// </summary>
        public Maybe<T> Get(string id)
        {
            if (!Guid.TryParse(id, out var key))
                return Maybe<T>.Some(default(T));

            var map = ReadMap(_elementProvider.Provide(), GetSchema());
            return map.TryGetValue(key, out var text) ? Maybe<T>.Some(Deserialize(text)) : Maybe<T>.Some(default(T));
        }

        private Schema GetSchema()
        {
            return _schemaProvider != null ? _schemaProvider.Provide() : new SchemaFactory("DimensionRepository").Create();
        }

        private static Dictionary<Guid, string> ReadMap(Element element, Schema schema)
        {
            var entity = element.GetEntity(schema);
            var stored = entity != null && entity.IsValid() ? entity.Get<IDictionary<Guid, string>>(SchemaFactory.FieldName) : null;
            return stored != null ? new Dictionary<Guid, string>(stored) : new Dictionary<Guid, string>();
        }

        private static string Serialize(T item)
        {
            if (item is string text)
                return text;

            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, item);
                return writer.ToString();
            }
        }

        private static T Deserialize(string text)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)text;

            using (var reader = new StringReader(text))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
