/*
 * XML-serializable shape of one subclass, holding its ID, code, description and synonyms.
 */
namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCSSpaceFunctionClassificationClassSubclass
    {
        public string ID { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Synonym elements repeat directly inside the subclass, with no element wrapping them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Synonym")]
        public CCSSpaceFunctionClassificationClassSubclassSynonym[] Synonym { get; set; }
    }
}
