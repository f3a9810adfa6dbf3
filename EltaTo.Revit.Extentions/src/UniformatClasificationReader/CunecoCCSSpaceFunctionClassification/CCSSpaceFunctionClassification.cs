namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification
{
    /// <summary>
    /// XML root of the space function classification as the classification web service returns
    /// it: its primary classes, each with its object classes and their synonyms.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class CCSSpaceFunctionClassification
    {
        [System.Xml.Serialization.XmlElementAttribute("ClassPrimary")]
        public CCSSpaceFunctionClassificationClassPrimary[] ClassPrimary { get; set; }
    }
}
