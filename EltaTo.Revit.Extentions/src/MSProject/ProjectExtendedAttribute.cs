/*
 * A project-level declaration of a custom field, pairing a field ID with a field name and an
 * alias. Each is written as a child element.
 */
namespace EltaTo.Revit.Extentions.MSProject {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public class ProjectExtendedAttribute {
        
        public string FieldID { get; set; }
        
        public string FieldName { get; set; }
        
        public string Alias { get; set; }
    }
}
