using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// Keeps the smart details records of hosts in linked models: a linked element cannot carry an
    /// entity of the current project, so its record is kept on the project information of the
    /// current project, keyed by the linked element's unique id.
    /// </summary>
    public class LinkedHostSmartDetailsPersister
    {
        private readonly Document _currentProjectDocument;

        public LinkedHostSmartDetailsPersister(Document currentProjectDocument)
        {
            _currentProjectDocument = currentProjectDocument;
        }

        public void Persist(IHInfo info, ElementOrLinkedElement element)
        {
            var uniqueId = element?.Instance?.UniqueId;
            if (info == null || string.IsNullOrEmpty(uniqueId))
            {
                return;
            }
            var records = Read(true);
            if (records != null)
            {
                records[uniqueId] = EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(info);
                Write(records);
            }
        }

        /// <summary>
        /// The record of the linked element, with its configurations made ready; null when there
        /// is none or it cannot be read.
        /// </summary>
        public IHInfo GetPersisted(string uniqueId)
        {
            var records = Read(false);
            if (records == null || string.IsNullOrEmpty(uniqueId) || !records.TryGetValue(uniqueId, out var xml))
            {
                return null;
            }
            try
            {
                var info = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(xml, typeof(IHInfo), true) as IHInfo;
                info?.GetAllSmartDetailConfigurations().ForEach(config => config.InitalizeConfiguration());
                return info;
            }
            catch
            {
                return null;
            }
        }

        public void Delete(string uniqueId)
        {
            var records = Read(false);
            if (records != null && !string.IsNullOrEmpty(uniqueId) && records.Remove(uniqueId))
            {
                Write(records);
            }
        }

        private IDictionary<string, string> Read(bool createSchema)
        {
            var holder = _currentProjectDocument?.ProjectInformation;
            var schema = createSchema ? InsertedElementsInformation.GetOrCreateSchema() : InsertedElementsInformation.GetSchema();
            if (holder == null || schema == null)
            {
                return null;
            }
            var entity = holder.GetEntity(schema);
            return entity != null && entity.IsValid()
                ? new Dictionary<string, string>(entity.Get<IDictionary<string, string>>(InsertedElementsInformation.FieldName))
                : new Dictionary<string, string>();
        }

        private void Write(IDictionary<string, string> records)
        {
            var schema = InsertedElementsInformation.GetOrCreateSchema();
            var entity = new Entity(schema);
            entity.Set(schema.GetField(InsertedElementsInformation.FieldName), records);
            _currentProjectDocument.ProjectInformation.SetEntity(entity);
        }
    }
}
