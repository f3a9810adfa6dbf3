// Stand-in for the maker's platform library Ac.Products: the identity and version of a product or
// component.
namespace Ac.Products
{
    public class Definition
    {
        public string Id { get; set; }

        public int VersionMajor { get; set; }
    }
}
