/*
 * Loads product and installed-package information once, in the static constructor, and offers a
 * licence check built on both. Because the constructor throws when either lookup returns null, the
 * first use of any member fails with a TypeInitializationException instead of leaving null fields.
 */
using System;
using System.Reflection;
using Ac.Products;
using Ac.Products.Licence;

namespace EltaTo.Revit.FramingDimensioning.Plugin
{
    internal class CurrentPackage
    {
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;


        static CurrentPackage()
        {
            Package = Package.Load();

            if (Package == null)
            {
                throw new Exception($"Failed to load product information for software '{CurrentComponentId.Id}')");
            }

            InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);

            if (InstalledPackage == null)
            {
                throw new Exception($"Failed to load installed product information for software '{CurrentComponentId.Id}')");
            }
        }

        /// <summary>
        /// Depends on the static constructor having already set both fields; the component id comes
        /// from CurrentComponentId.
        /// </summary>
        public static bool CheckLicence()
        {
            return Manager.CheckLicence(Package, InstalledPackage, CurrentComponentId.Id);
        }
    }
}
