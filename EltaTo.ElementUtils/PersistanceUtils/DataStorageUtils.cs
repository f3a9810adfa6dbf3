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
    }
}
