namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads the items of one category, or one item by its id.
    /// </summary>
    public interface IRepositoryGetByIdGetForCategory<T> : IRepositoryGetForCategory<T>, IGetRepositoryWithId<T>
    {
    }
}
