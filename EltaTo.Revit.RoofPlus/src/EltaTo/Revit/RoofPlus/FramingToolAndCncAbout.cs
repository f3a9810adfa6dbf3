using System.Linq;
using Ac.Products;
using Ac.Products.Licence;
using EltaTo.Revit.Extentions.Licencing;

namespace EltaTo.Revit.RoofPlus
{
    /// <summary>
    /// The about box of a tool that comes with the framing tool, such as the CNC export: the
    /// framing tool's product and licence, headed by the tool's title and text.
    /// </summary>
    internal static class FramingToolAndCncAbout
    {
        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string extraText, string title, string text)
        {
            var lines = new[] { title, text, extraText }.Where(line => !string.IsNullOrEmpty(line));
            Manager.ShowAboutInfo(installedPackage, package, componentId, string.Join("\n", lines), LicencingManager.ShowLicButton);
        }
    }
}
