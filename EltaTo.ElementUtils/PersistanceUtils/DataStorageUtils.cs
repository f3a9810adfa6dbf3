using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Data kept in the document's DataStorage elements.
    /// </summary>
    public static class DataStorageUtils
    {
        /// <summary>
        /// The valid entities of the schema held by the document's DataStorage elements.
        /// </summary>
        public static List<Entity> GetSchemaEntities(Document doc, Schema schema)
        {
            var result = new List<Entity>();
            if (schema == null)
            {
                return result;
            }

            foreach (DataStorage storage in new FilteredElementCollector(doc).OfClass(typeof(DataStorage)))
            {
                Entity entity = storage.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    result.Add(entity);
                }
            }

            return result;
        }

        /// <summary>
        /// The document's DataStorage elements that hold a valid entity of the schema, each with
        /// that entity.
        /// </summary>
        public static List<DataStorageAndEntity> GetSchemaDataStoragesWithEntities(Document doc, Schema schema)
        {
            var result = new List<DataStorageAndEntity>();
            if (schema == null)
            {
                return result;
            }

            foreach (DataStorage storage in new FilteredElementCollector(doc).OfClass(typeof(DataStorage)))
            {
                Entity entity = storage.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    result.Add(new DataStorageAndEntity(storage, entity));
                }
            }

            return result;
        }
    }
}
