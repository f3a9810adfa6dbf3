using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Reads all items of another repository once, on first use, and answers every later call
    /// from that copy; an item is found by the key the key function gives it.
    /// </summary>
    public class CachedGetRepository<T> : IGetRepositoryWithMaybe<T>
    {
        private readonly IGetRepositoryWithMaybe<T> _repository;
        private readonly Func<T, string> _keyProvider;
        private List<T> _items;

        public CachedGetRepository(IGetRepositoryWithMaybe<T> repository, Func<T, string> keyProvider)
        {
            _repository = repository;
            _keyProvider = keyProvider;
        }

        public List<T> Get()
        {
            if (_items == null)
                _items = _repository.Get() ?? new List<T>();

            return _items;
        }

        public Maybe<T> Get(string id)
        {
            return Maybe<T>.Some(Get().FirstOrDefault(item => _keyProvider(item) == id));
        }
    }
}
