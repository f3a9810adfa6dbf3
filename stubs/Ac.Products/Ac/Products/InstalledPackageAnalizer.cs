// Stand-in for the maker's platform library Ac.Products: finds how a product is installed, from its
// description and the location of one of its assemblies.
using System.IO;

namespace Ac.Products
{
    public static class InstalledPackageAnalizer
    {
        /// <summary>
        /// The product as installed in the folder of the given assembly: every component of the
        /// description, with that folder as its program location. Null without a package or location.
        /// </summary>
        public static InstalledPackageBase GetInstalledPackage(Package package, string assemblyLocation)
        {
            string folder = string.IsNullOrEmpty(assemblyLocation) ? null : Path.GetDirectoryName(assemblyLocation);
            if (package == null || string.IsNullOrEmpty(folder))
            {
                return null;
            }
            var installed = new InstalledPackageBase { Id = package.Id, Name = package.DisplayName, Language = package.Language };
            foreach (Component component in package.Components)
            {
                installed.InstalledComponents.Add(new InstalledComponent
                {
                    Id = component.Id,
                    ProgramLocation = folder,
                    LibraryLocation = Path.Combine(folder, "Library"),
                });
            }
            return installed;
        }
    }
}
