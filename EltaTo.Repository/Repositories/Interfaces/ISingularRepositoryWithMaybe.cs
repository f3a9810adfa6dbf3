using EltaTo.CollectionExtensions;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Keeps one item (a settings object): reads it, as a Maybe that may hold no value, and saves it.
    /// </summary>
    public interface ISingularRepositoryWithMaybe<T>
    {
        Maybe<T> Get();

        void Save(T model);
    }
}
