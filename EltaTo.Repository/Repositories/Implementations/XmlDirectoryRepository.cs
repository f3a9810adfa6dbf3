/*
 * Maps names to "<name>.xml" files in one folder and hands each read and write to a reader built
 * by the injected factory, so the file format depends on that factory; a new reader is built for
 * every call.
 */
using System.Collections.Generic;
using System.IO;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Data.Xml.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Repositories.Implementations
{
    /// <summary>
    /// A folder of XML files, one item each, named "&lt;name&gt;.xml". Files that do not read as T
    /// are skipped.
    /// </summary>
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        private readonly string _path;
        private readonly IFactory<IXmlReader<T>, string> _readerFactory;

        public string RepositoryFullPath => _path;

        public XmlDirectoryRepository(string path, IFactory<IXmlReader<T>, string> readerFactory)
        {
            _path = path;
            _readerFactory = readerFactory;
        }

        private string GetFullPath(string name)
        {
            // For example, folder C:\cfg and name "Walls" give C:\cfg\Walls.xml.
            return Path.Combine(_path, name + ".xml");
        }

        public T Load(string name)
        {
            // A blank name gives default without touching the disk.
            if (string.IsNullOrWhiteSpace(name))
                return default;
            return _readerFactory.Construct(GetFullPath(name)).DeserializeItem();
        }

        public List<T> GetAll()
        {
            var result = new List<T>();
            // A missing folder gives an empty list.
            if (!Directory.Exists(_path))
                return result;

            // Only top-level XML files are read, in the order the file system returns them.
            foreach (var file in Directory.GetFiles(_path, "*.xml", SearchOption.TopDirectoryOnly))
            {
                var item = _readerFactory.Construct(file).DeserializeItem();
                // Files the reader turns into null, such as unreadable ones, are left out.
                if (item != null)
                    result.Add(item);
            }
            return result;
        }

        public string Save(string name, T item)
        {
            var fullPath = GetFullPath(name);
            // The path is returned whatever the reader reports about the write.
            _readerFactory.Construct(fullPath).SerializeItem(item);
            return fullPath;
        }
    }
}
