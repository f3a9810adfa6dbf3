/*
 * Checks that product and installed-software information can be loaded, returning true on success,
 * or showing a message with the exception details and returning false.
 */
using System;
using Ac.Gui.Forms;

namespace EltaTo.Revit.RoofPlus
{
    internal class CheckCurrentPackageAndSoftware
    {
        #region methods
        public static bool Check()
        {
            try
            {
                // Reading these values runs the static constructors of CurrentPackage and
                // CurrentComponent, so any failure in them is caught below.
                var packageId = CurrentPackage.Package.Definition.Id;
                var installedPackageId = CurrentPackage.InstalledPackage.Id;
                var componentId = CurrentComponent.Component.Definition.Id;
                var installedComponentId = CurrentComponent.InstalledComponent.Id;
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
                ExceptionHandler.Show(ex);
                return false;
            }
        }
        #endregion
    }
}
