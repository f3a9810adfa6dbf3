using System.IO;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Repository.Common
{
    /// <summary>
    /// An item read from a file, with the file's name and the repository that writes it back.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public T Item { get; set; }
        public string FileName { get; set; }
        public IRepository<T> FileRep { get; set; }

        /// <summary>
        /// The file the item was read from (FileName a full path); null when it has none.
        /// </summary>
        public FileInfo FileInformation => string.IsNullOrEmpty(FileName) ? null : new FileInfo(FileName);

        public DeserializedObjectFromFile(T item, string fileName)
        {
            Item = item;
            FileName = fileName;
        }
    }
}
