using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// A DataStorage element with the entity of a schema that it holds (null for a storage that
    /// holds none yet).
    /// </summary>
    public class DataStorageAndEntity
    {
        public DataStorageAndEntity(DataStorage dataStorage, Entity entity)
        {
            DataStorage = dataStorage;
            Entity = entity;
        }

        public DataStorage DataStorage { get; }

        public Entity Entity { get; }
    }
}
