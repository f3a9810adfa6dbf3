// Stand-in for the maker's platform library Ac.Products: one software component of a product, as
// the product description file names it.
using System.Xml.Serialization;

namespace Ac.Products
{
    public class Component
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public int VersionMajor { get; set; }

        [XmlElement("Parameter")]
        public Parameters Parameters { get; set; } = new Parameters();

        [XmlIgnore]
        public Definition Definition => new Definition { Id = Id, VersionMajor = VersionMajor };
    }
}
