using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace EltaTo.Repository.Common
{
    /// <summary>
    /// Reads the objects kept as XML files in one folder, each with the file it came from.
    /// </summary>
    public class SerializedTypeProvider
    {
        private readonly string _path;

        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Names of files (without their folder) that are passed over.
        /// </summary>
        public List<string> ExcludeNames { get; set; } = new List<string>();

        /// <summary>
        /// Every XML file of the folder that reads as a T, in file name order. A file that holds
        /// something else or can't be read is passed over; with checkRootBeforeReading a file whose
        /// root element is not a T's is passed over before it is read. A missing folder gives none.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool checkRootBeforeReading = false)
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (string.IsNullOrWhiteSpace(_path) || !Directory.Exists(_path))
            {
                return result;
            }

            var serializer = new XmlSerializer(typeof(T));
            var excluded = ExcludeNames ?? new List<string>();
            foreach (var file in Directory.GetFiles(_path, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                if (excluded.Any(x => string.Equals(x, Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                try
                {
                    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var reader = XmlReader.Create(stream))
                    {
                        if (checkRootBeforeReading && !serializer.CanDeserialize(reader))
                        {
                            continue;
                        }

                        if (serializer.Deserialize(reader) is T item)
                        {
                            result.Add(new DeserializedObjectFromFile<T>(item, file));
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
                catch (IOException)
                {
                }
                catch (XmlException)
                {
                }
            }

            return result;
        }
    }
}
