namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification
{
    /// <summary>
    /// Another name of a subclass.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCSSpaceFunctionClassificationClassSubclassSynonym
    {
        public string Concept { get; set; }
    }
}
