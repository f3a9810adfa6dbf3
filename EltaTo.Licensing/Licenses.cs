using System.Reflection;
using Ac.Products;
using Ac.Products.Licence;

namespace EltaTo.Licensing
{
    /// <summary>
    /// The licence checks of the products, one a product. Each asks the licence manager about the
    /// product's component, as it is described and installed beside this library.
    /// </summary>
    public static class Licenses
    {
        /// <summary>The component id of the roof panel layout (roof split) add-in.</summary>
        private const string RoofPanelLayoutComponentId = "B65";

        /// <summary>The component id of the roof framing (roof plus) add-in.</summary>
        private const string RoofFramingComponentId = "9DABE27F-BDF0-496B-9C2D-CA1D27D1EDF8";

        public static bool CheckForRoofPanelLayoutLicense()
        {
            return Check(RoofPanelLayoutComponentId);
        }

        public static bool CheckForRoofMSandwichPanelsLicense()
        {
            return Check(RoofFramingComponentId);
        }

        private static bool Check(string componentId)
        {
            Package package = Package.Load(System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", Package.FileName));
            InstalledPackageBase installedPackage = InstalledPackageAnalizer.GetInstalledPackage(package, Assembly.GetExecutingAssembly().Location);
            return package != null && installedPackage != null && Manager.CheckLicence(package, installedPackage, componentId);
        }
    }
}
