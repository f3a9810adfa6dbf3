namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Loads, saves and deletes one item.
    /// </summary>
    public interface IRepository<T>
    {
        T Load();
        bool Save(T item);
        bool Delete();
        void SetAccessMode(AccessType mode);
    }
}
