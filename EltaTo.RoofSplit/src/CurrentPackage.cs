/*
 * A static constructor loads the product package and its installed record once per process, and
 * throws if either is missing. The licence for this component is checked against these two values.
 */
using System;
using System.Reflection;

namespace EltaTo.RoofSplit
{
    class CurrentPackage
    {
        public static Ac.Products.Package Package;
        public static Ac.Products.InstalledPackageBase InstalledPackage;

        static CurrentPackage()
        {
            Package = Ac.Products.Package.Load();

            if (Package == null)
            {
                throw new Exception("Failed to load product information for software '"+CurrentComponentId.Id+"')");
            }
            // The installed record is found from the path of the executing assembly.
            InstalledPackage = Ac.Products.InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            }
        }

        public static bool CheckLicence()
        {
            return Ac.Products.Licence.Manager.CheckLicence(Package, InstalledPackage, CurrentComponentId.Id);
        }


    }
}
