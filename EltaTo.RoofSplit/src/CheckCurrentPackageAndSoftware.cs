/*
 * Checks that the product and component information can be loaded. On failure it shows a message
 * and the exception and returns false; otherwise it returns true.
 */
using System;

namespace EltaTo.RoofSplit
{
    class CheckCurrentPackageAndSoftware
    {
        public static bool Check()
        {
            try
            {
                // Reading these fields runs the static constructors of CurrentPackage and
                // CurrentComponent, so any exception they throw is caught here.
                var packageMajVer = CurrentPackage.Package.Definition.Id;
                var installed = CurrentPackage.InstalledPackage.Id;
                var softwareDefinitionMajVer = CurrentComponent.Component.Definition.Id;
                var softwareInstalledMajVer = CurrentComponent.InstalledComponent.Id;
                return true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Unable to load product information." + Environment.NewLine +
                                                     "Please try to reinstall this product.");
                Ac.Gui.Forms.ExceptionHandler.Show(e);
                return false;
            }
        }
    }
}
