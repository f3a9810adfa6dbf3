/*
 * One task in the project XML. UID, ID and OutlineLevel are strings but are typed as XML integer,
 * so they should hold whole-number text. Duration is typed as an XML duration and takes text such
 * as PT16H0M0S. Each ExtendedAttribute item is written as its own repeated element rather than
 * inside a wrapper element.
 */
namespace EltaTo.Revit.Extentions.MSProject {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public class ProjectTaskNode {
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string UID { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ID { get; set; }
        
        public string Name { get; set; }
        
        public string OutlineNumber { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string OutlineLevel { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Duration { get; set; }
        
        public bool Summary { get; set; }
        
        public float FixedCost { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("ExtendedAttribute")]
        public ProjectTaskNodeExtendedAttribute[] ExtendedAttribute { get; set; }
    }
}
