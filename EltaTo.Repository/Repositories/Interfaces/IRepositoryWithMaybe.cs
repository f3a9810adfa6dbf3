namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads all items or one by its id (a Maybe without value when missing), saves and deletes them.
    /// </summary>
    public interface IRepositoryWithMaybe<T> : IGetRepositoryWithMaybe<T>
    {
        void Save(T item);

        void Delete(T item);
    }
}
