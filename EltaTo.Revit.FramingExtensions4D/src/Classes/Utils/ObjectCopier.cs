using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Deep copies of settings objects, made by writing them to XML and reading them back, so only
    /// what is serialized is copied.
    /// </summary>
    public static class ObjectCopier
    {
        public static T CloneXML<T>(this T source)
        {
            return Serializer.CloneObjectByXmlSerialization(source);
        }
    }
}
