using EltaTo.CollectionExtensions;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads one item by the id the repository keeps it under; a missing one comes back as a
    /// Maybe without value.
    /// </summary>
    public interface IGetRepositoryWithId<T>
    {
        Maybe<T> Get(string id);
    }
}
