namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification
{
    /// <summary>
    /// Another name of an object class.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCSSpaceFunctionClassificationClassPrimaryObjectClassSynonymConcept
    {
        public string Description { get; set; }
    }
}
