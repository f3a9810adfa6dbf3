/*
 * A single-member enum whose Item1 is written to and read from XML as the text "1".
 */
namespace EltaTo.Revit.Extentions.MSProject {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public enum ProjectFYStartDate {
        
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
    }
}
