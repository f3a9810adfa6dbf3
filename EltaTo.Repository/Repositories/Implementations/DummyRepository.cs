/*
 * One-item repository kept in a field: Load returns the last saved item or default.
 */
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Repositories.Implementations
{
    /// <summary>
    /// Keeps the saved item in memory only.
    /// </summary>
    public class DummyRepository<T> : IRepository<T>
    {
        private T _item;

        public T Load()
        {
            return _item;
        }

        public bool Save(T item)
        {
            // Save always reports success.
            _item = item;
            return true;
        }

        public bool Delete()
        {
            // After Delete, Load gives default (null for reference types); true is returned even
            // if nothing was saved.
            _item = default;
            return true;
        }

        public void SetAccessMode(AccessType mode)
        {
        }
    }
}
