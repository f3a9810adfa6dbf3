using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Utilities.Extensions;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The dimension groups made in a view, kept on the view (the provided element) in the "name"
    /// map field of the schema's entity: each group as XML under the GUID the key function gives
    /// it. Deleting a group also deletes the elements it lists from the document.
    /// </summary>
    public class DimensionGroupEntityRepository : IRepository<DimensionGroup>
    {
        private readonly IProvider<Element> _elementProvider;
        private readonly IProvider<Schema> _schemaProvider;
        private readonly Func<DimensionGroup, Guid> _keyProvider;
        protected Document _doc;

        public DimensionGroupEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroup, Guid> keyProvider)
        {
            _elementProvider = elementProvider;
            _schemaProvider = schemaProvider;
            _keyProvider = keyProvider;
            _doc = elementProvider.Provide().Document;
        }

        public List<DimensionGroup> Get()
        {
            return GetMapping().Values.Select(Deserialize).ToList();
        }

        /// <summary>
        /// The group of that ID text.
        /// </summary>
        public Maybe<DimensionGroup> Get(string id)
        {
            var mapping = GetMapping();
            return Maybe<DimensionGroup>.Some(Guid.TryParse(id, out var key) && mapping.TryGetValue(key, out var text) ? Deserialize(text) : null);
        }

        /// <summary>
        /// Adds the group, replacing one with the same key.
        /// </summary>
        public void Save(DimensionGroup item)
        {
            var mapping = GetMapping();
            mapping[_keyProvider(item)] = Serializer.SerializeXml(item);
            SetMapping(mapping);
        }

        public void Delete(Guid id)
        {
            Delete((object)id);
        }

        /// <summary>
        /// Removes the group of that GUID and deletes its elements that are still in the document;
        /// an unknown GUID changes nothing.
        /// </summary>
        public virtual void Delete(object id)
        {
            var key = (Guid)id;
            var mapping = GetMapping();
            if (!mapping.TryGetValue(key, out var text))
                return;

            var elementIds = Deserialize(text).Dimensions
                .Select(ElementIdWrapper.Create)
                .Where(elementId => _doc.GetElement(elementId) != null)
                .ToList();
            if (elementIds.Count > 0)
                _doc.Delete(elementIds);

            mapping.Remove(key);
            SetMapping(mapping);
        }

        protected Dictionary<Guid, string> GetMapping()
        {
            var entity = _elementProvider.Provide().GetEntity(_schemaProvider.Provide());
            var stored = entity != null && entity.IsValid() ? entity.Get<IDictionary<Guid, string>>(SchemaFactory.FieldName) : null;
            return stored != null ? new Dictionary<Guid, string>(stored) : new Dictionary<Guid, string>();
        }

        protected void SetMapping(IDictionary<Guid, string> mapping)
        {
            var entity = new Entity(_schemaProvider.Provide());
            entity.Set(SchemaFactory.FieldName, mapping);
            _elementProvider.Provide().SetEntity(entity);
        }

        private static DimensionGroup Deserialize(string text)
        {
            return (DimensionGroup)Serializer.DeserializeXml(text, typeof(DimensionGroup), true);
        }
    }
}
