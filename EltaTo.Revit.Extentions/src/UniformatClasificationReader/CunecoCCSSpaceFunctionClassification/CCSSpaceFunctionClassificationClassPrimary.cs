/*
 * XML-serializable shape of one primary class, holding ID, Code, DescriptionDK, IFDGUID and its
 * object classes.
 */
namespace EltaTo.Revit.Extentions.UniformatClasificationReader.CunecoCCSSpaceFunctionClassification
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCSSpaceFunctionClassificationClassPrimary
    {
        public string ID { get; set; }

        public string Code { get; set; }

        public string DescriptionDK { get; set; }

        public string IFDGUID { get; set; }

        /// <summary>
        /// ObjectClass elements repeat directly inside the primary class, with no element wrapping
        /// them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ObjectClass")]
        public CCSSpaceFunctionClassificationClassPrimaryObjectClass[] ObjectClass { get; set; }
    }
}
