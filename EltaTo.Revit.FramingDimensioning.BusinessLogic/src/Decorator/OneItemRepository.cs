using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Decorator
{
    /// <summary>
    /// Shows one item of a repository, the one under the given id, as if it were the only one
    /// there.
    /// </summary>
    public class OneItemRepository<T> : IGetRepositoryWithMaybe<T>
    {
        private readonly IGetRepositoryWithMaybe<T> _repository;
        private readonly string _id;

        public OneItemRepository(IGetRepositoryWithMaybe<T> repository, string id)
        {
            _repository = repository;
            _id = id;
        }

        public List<T> Get()
        {
            var item = _repository.Get(_id);
            return item.HasValue ? new List<T> { item.Value } : new List<T>();
        }

        public Maybe<T> Get(string id)
        {
            return id == _id ? _repository.Get(id) : Maybe<T>.Some(default(T));
        }
    }
}
