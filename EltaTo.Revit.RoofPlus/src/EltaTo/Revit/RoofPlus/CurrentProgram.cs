/*
 * Identifies this software by a fixed id string. It loads the product package once per process,
 * along with the installed package found from this assembly's location. Both are kept in static
 * fields that CurrentComponent and the licence check read. The static constructor throws if either
 * cannot be loaded.
 */
using System;
using Ac.Products;
using System.Reflection;

namespace EltaTo.Revit.RoofPlus
{
    internal class CurrentComponentId
    {
        #region constructor
        public CurrentComponentId()
        {
        }
        #endregion
        #region properties
        public static string Id = "9DABE27F-BDF0-496B-9C2D-CA1D27D1EDF8";
        #endregion
    }
    internal class CurrentPackage
    {
        #region Properties
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;
        #endregion

        #region constructor
        static CurrentPackage()
        {
            Package = Package.Load();
            if (Package == null) throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, Assembly.GetExecutingAssembly().Location);
            if (InstalledPackage == null) throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
        }
        #endregion

        #region Methods
        public static bool CheckLicence()
        {
            // Passes the loaded package, the installed package and the software id to the licence
            // manager and returns its answer.
            return Ac.Products.Licence.Manager.CheckLicence(Package, InstalledPackage, CurrentComponentId.Id);
        }
        #endregion
    }
}
