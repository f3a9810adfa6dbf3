using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Builds the file repository of one XML file, read and written whole.
    /// </summary>
    public class XmlRepositoryFullReaderFactory<T> : IFactory<IRepository<T>, string>
    {
        public IRepository<T> Construct(string fullPath)
        {
            return XmlFileRepository<T>.Create(fullPath);
        }
    }
}
