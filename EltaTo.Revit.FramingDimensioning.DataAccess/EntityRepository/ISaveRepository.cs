namespace EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository
{
    /// <summary>
    /// Saves an item.
    /// </summary>
    public interface ISaveRepository<in T>
    {
        void Save(T item);
    }
}
