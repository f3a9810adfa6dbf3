namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// XML text of the settings and information that the tools keep in extensible storage on
    /// elements (see EltaTo.Utilities.SerializationUtils.Serializer, which reads them back).
    /// </summary>
    public static class Serializer
    {
        public static string SerializeXml(this object oSerializationObject)
        {
            return EltaTo.Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject);
        }

        /// <summary>
        /// Writes the object as XML to the file, replacing its content.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string fileName)
        {
            EltaTo.Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject, fileName);
        }
    }
}
