using System.Collections.Generic;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A folder of items, one file each, found by name.
    /// </summary>
    public interface IDirectoryRepository<T>
    {
        string RepositoryFullPath { get; }
        T Load(string name);
        List<T> GetAll();
        /// <summary>
        /// Returns the full name of the file written.
        /// </summary>
        string Save(string name, T item);
    }
}
