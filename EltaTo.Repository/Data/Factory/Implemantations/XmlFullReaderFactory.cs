using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Data.Xml.Implemantations;
using EltaTo.Repository.Data.Xml.Interfaces;

namespace EltaTo.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Builds a full XML reader for a file path.
    /// </summary>
    public class XmlFullReaderFactory<T> : IFactory<IXmlReader<T>, string>
    {
        public IXmlReader<T> Construct(string fullPath)
        {
            return XmlFullReader<T>.Create(fullPath);
        }
    }
}
