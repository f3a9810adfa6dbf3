/*
 * A single-member enum whose Item0 is written to and read from XML as the text "0".
 */
namespace EltaTo.Revit.Extentions.MSProject {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public enum ProjectEarnedValueMethod {
        
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,
    }
}
