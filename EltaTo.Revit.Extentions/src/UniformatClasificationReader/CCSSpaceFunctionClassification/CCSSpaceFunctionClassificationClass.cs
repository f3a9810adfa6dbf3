/*
 * XML-serializable shape of one classification class, holding its ID, code, description and
 * subclasses.
 */
namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CCSSpaceFunctionClassification
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCSSpaceFunctionClassificationClass
    {
        public string ID { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Subclass elements repeat directly inside the class, with no element wrapping them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Subclass")]
        public CCSSpaceFunctionClassificationClassSubclass[] Subclass { get; set; }
    }
}
