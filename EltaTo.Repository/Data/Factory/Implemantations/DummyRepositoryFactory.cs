using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Builds repositories that keep their item in memory and touch no file; the path is ignored.
    /// </summary>
    public class DummyRepositoryFactory<T> : IFactory<IRepository<T>, string>
    {
        public IRepository<T> Construct(string fullPath)
        {
            return new DummyRepository<T>();
        }
    }
}
