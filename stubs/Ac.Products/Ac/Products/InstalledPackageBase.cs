// Stand-in for the maker's platform library Ac.Products: a product as installed on this machine.
namespace Ac.Products
{
    public class InstalledPackageBase
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Language { get; set; }

        public InstalledComponents InstalledComponents { get; set; } = new InstalledComponents();
    }
}
