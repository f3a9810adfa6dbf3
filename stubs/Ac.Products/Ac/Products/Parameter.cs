// Stand-in for the maker's platform library Ac.Products: one key/value parameter of a product or
// component description.
using System.Xml.Serialization;

namespace Ac.Products
{
    public class Parameter
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
