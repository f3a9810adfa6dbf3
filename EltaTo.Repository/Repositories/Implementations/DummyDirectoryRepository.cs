/*
 * Folder repository held in a dictionary keyed by name; items live only as long as the instance.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Repositories.Implementations
{
    /// <summary>
    /// A folder kept in memory: items by name, with no path on disk.
    /// </summary>
    public class DummyDirectoryRepository<T> : IDirectoryRepository<T>
    {
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();

        public string RepositoryFullPath => string.Empty;

        public T Load(string name)
        {
            // A null name gives default here instead of the exception TryGetValue would throw.
            if (name != null && _items.TryGetValue(name, out var item))
                return item;
            return default;
        }

        public List<T> GetAll()
        {
            return _items.Values.ToList();
        }

        public string Save(string name, T item)
        {
            // Saving under an existing name replaces its item; the name is returned where a file
            // repository returns a path.
            _items[name] = item;
            return name;
        }
    }
}
