/*
 * Reads and writes a T as one XML document at a fixed path with XmlSerializer; only the path is
 * kept, and each call opens the file anew.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EltaTo.Repository.Data.Xml.Interfaces;

namespace EltaTo.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes the whole item with XmlSerializer. A missing or unreadable file reads as
    /// default; a failed write returns false.
    /// </summary>
    public class XmlFullReader<T> : IXmlReader<T>
    {
        private readonly string _fullPath;

        public string FullPath => _fullPath;

        public XmlFullReader(string fullPath)
        {
            _fullPath = fullPath;
        }

        public static XmlFullReader<T> Create(string fullPath)
        {
            return new XmlFullReader<T>(fullPath);
        }

        public T DeserializeItem()
        {
            try
            {
                // An empty path or a missing file gives default (null for reference types) without
                // raising an error.
                if (string.IsNullOrEmpty(_fullPath) || !File.Exists(_fullPath))
                    return default;

                var serializer = new XmlSerializer(typeof(T));
                using (var reader = XmlReader.Create(_fullPath))
                {
                    // CanDeserialize checks that the root element matches T's, so a file holding
                    // another type gives default here instead of failing inside Deserialize.
                    if (!serializer.CanDeserialize(reader))
                        return default;
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch
            {
                // Any read error, such as malformed XML or a locked file, also gives default, so
                // callers see a bad file and a missing one alike.
                return default;
            }
        }

        public bool SerializeItem(T item)
        {
            try
            {
                // A bare file name gives an empty directory, so nothing is created and the file is
                // written relative to the current directory.
                var directory = Path.GetDirectoryName(_fullPath);
                // The parent folder is created first so the first save into a new configuration
                // folder succeeds.
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                var serializer = new XmlSerializer(typeof(T));
                // Passing false to the StreamWriter overwrites an existing file rather than
                // appending to it.
                using (var writer = new StreamWriter(_fullPath, false))
                {
                    serializer.Serialize(writer, item);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
