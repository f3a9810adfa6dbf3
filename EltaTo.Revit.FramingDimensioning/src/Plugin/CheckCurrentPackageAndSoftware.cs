/*
 * Checks at startup that product and component information can be loaded by reading four Id values
 * in a try block. It returns true only when every read succeeds; any exception is shown to the
 * user and gives false.
 */
using Ac.Products;
using Ac.Products.Licence;
using System;
using System.Windows;

namespace EltaTo.Revit.FramingDimensioning.Plugin;
internal class CheckCurrentPackageAndSoftware
{
    // ReSharper disable once InconsistentNaming
    public static bool Check()
    {
        try
        {
            // Try to access variables to be checked
            _ = CurrentPackage.Package.Definition.Id;
            _ = CurrentPackage.InstalledPackage.Id;
            // The first access to CurrentComponent runs its static constructor, and a throw there
            // reaches this catch as a TypeInitializationException.
            _ = CurrentComponent.Component.Definition.Id;
            _ = CurrentComponent.InstalledComponent.Id;

            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unable to load product information." + Environment.NewLine + "Please try to reinstall this product.");
            Ac.Gui.Forms.ExceptionHandler.Show(ex);
            return false;
        }
    }
}
