// Stand-in for the maker's platform library Ac.Products.Licence: the licence manager. It stands in
// for a licence server and always refuses; no key, setting or date makes it pass.
using System.Windows.Forms;

namespace Ac.Products.Licence
{
    public static class Manager
    {
        /// <summary>Always false: no licence is granted here.</summary>
        public static bool CheckLicence(Package package, InstalledPackageBase installedPackage, string componentId) => false;

        /// <summary>Shows the product, its version and that it has no licence.</summary>
        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string extraText, bool showLicenceButton)
        {
            string name = package?.DisplayName ?? installedPackage?.Name ?? componentId;
            string version = package == null ? "" : $" {package.VersionMajor}.{package.VersionMinor}.{package.VersionBuild}";
            MessageBox.Show($"{name}{version} {extraText}\nNo licence.".Trim(), name);
        }
    }
}
