using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace EltaTo.Utilities.SerializationUtils
{
    /// <summary>
    /// XML serialization of settings objects to and from files.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Writes the object as XML to the file, replacing its content.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                serializer.Serialize(writer, oSerializationObject);
            }
        }

        /// <summary>
        /// Reads an object of the given type from the XML file. A file whose content does not fit
        /// the type gives null, so callers can try another type; with useCanDeserializeToCheck the
        /// root is checked before reading.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string fileName, bool useXmlTextReader = true, bool useCanDeserializeToCheck = false)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationClass);
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (XmlReader reader = useXmlTextReader ? new XmlTextReader(stream) : XmlReader.Create(stream))
            {
                if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                {
                    return null;
                }
                try
                {
                    return serializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The object as XML text.
        /// </summary>
        public static string SerializeXml(this object oSerializationObject)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, oSerializationObject);
                return writer.ToString();
            }
        }

        /// <summary>
        /// A copy made by writing the object to XML text and reading it back.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(T source)
        {
            return (T)DeserializeXml(SerializeXml(source), typeof(T), true);
        }

        /// <summary>
        /// Reads an object of the given type from XML text.
        /// </summary>
        public static object DeserializeXml(this string xml, Type oSerializationClass, bool useXmlTextReader)
        {
            XmlSerializer serializer = new XmlSerializer(oSerializationClass);
            using (StringReader stringReader = new StringReader(xml))
            using (XmlReader reader = useXmlTextReader ? new XmlTextReader(stringReader) : XmlReader.Create(stringReader))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
