/*
 * Holds the product component whose id is CurrentComponentId.Id, its installed counterpart and a
 * Data folder under its install location. All three are static fields, set once by the static
 * constructor from the package data in CurrentPackage. A failed lookup throws, so no member of
 * this class can be used when the product is not installed. SetBitmapForMainButton sets a
 * drop-down button's images. It can take the large image from a file named in the component
 * parameters and can add an update badge on top.
 */
using System;
using Ac.Products;
using Tallenex.Revit.Menu;
using EltaTo.Revit.RoofPlus.Properties;
using EltaTo.Utilities;
using System.Drawing;
using System.IO;
using System.Reflection;


namespace EltaTo.Revit.RoofPlus
{
    internal class CurrentComponent
    {
        #region Properties
        public static Component Component;
        public static InstalledComponent InstalledComponent;
        public static string ProgramDataFolder;
        #endregion

        #region constructor
        /// <summary>
        /// Each null check guards the value used on the next line. An exception thrown here leaves
        /// the type unusable for the rest of the process, because the static constructor does not
        /// run again.
        /// </summary>
        static CurrentComponent()
        {
            if (CurrentPackage.Package == null) throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);
            if (Component == null) throw new Exception("Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.Package.Definition.Id + "')");
            if (CurrentPackage.InstalledPackage == null) throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
            InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);
            if (InstalledComponent == null) throw new Exception("Installed Software '" + CurrentComponentId.Id + "' not found in product '" + CurrentPackage.InstalledPackage.Id + "')");
            // For example, a ProgramLocation of C:\App gives C:\App\Data. Path.Combine does not
            // check that the folder exists.
            ProgramDataFolder = Path.Combine(InstalledComponent.ProgramLocation, "Data");
        }
        #endregion        

        #region methods
        /// <summary>
        /// The default images come from embedded resources, and both try blocks below swallow their
        /// exceptions. If a later step fails, the button keeps whatever images it had at that
        /// point.
        /// </summary>
        internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
        {
            mainButton.LargeImage = Properties.Resources.roof_32x32;
            mainButton.SmallImage = Properties.Resources.roof_16x16;
            // replace the large image with the one named in the component parameters if that file exists
            try
            {
                var mainPath = Assembly.GetExecutingAssembly().Location;
                var mainFolder = Path.GetDirectoryName(mainPath);
                // A null value skips the file lookup. A relative name is resolved against the
                // folder of this assembly.
                var imageFilename = Component.Parameters.GetValue("ImageFileName");
                if (imageFilename != null)
                {
                    var fullImageFilename = Path.Combine(mainFolder, imageFilename);
                    if (System.IO.File.Exists(fullImageFilename))
                    {
                        Bitmap newBitmap = new(fullImageFilename);
                        mainButton.LargeImage = newBitmap;
                    }
                }
            }
            catch
            {
            }

            // add update if need it
            if (update)
            {
                try
                {
                    // The badge goes onto whichever large image is current, so a custom image
                    // loaded above is badged too. The image is passed by ref and the result is
                    // wrapped in a new Bitmap before it is assigned.
                    var baseImage = mainButton.LargeImage;
                    ImageUtils.AddUpdateImage(ref baseImage, Properties.Resources.RecommendedUpdate32);
                    mainButton.LargeImage = new Bitmap(baseImage);
                }
                catch { }
            }
        }
        #endregion
    }
}
