using System.IO;
using System.Xml.Serialization;

namespace EltaTo.Utilities.SerializationUtils
{
    public static class XmlCloneExtensions
    {
        /// <summary>
        /// A deep copy made by writing the object to XML and reading it back, so the copy shares
        /// nothing with the source; only what XML serialization keeps is copied.
        /// </summary>
        public static T CloneObjectByXml<T>(this T source)
        {
            var serializer = new XmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
