namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification
{
    /// <summary>
    /// XML root of a space function classification file of the library: its classes, each with
    /// its subclasses and their synonyms.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CCSSpaceFunctionClassification
    {
        [System.Xml.Serialization.XmlElementAttribute("Class")]
        public CCSSpaceFunctionClassificationClass[] Class { get; set; }
    }
}
