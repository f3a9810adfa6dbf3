using System.Collections.Generic;
using EltaTo.CollectionExtensions;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads all items, or one by its id; a missing one comes back as a Maybe without value.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        List<T> Get();

        Maybe<T> Get(string id);
    }
}
