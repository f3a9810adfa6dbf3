/*
 * A static constructor runs once per process and finds this software's component definition and
 * installed record in the package loaded by CurrentPackage, then sets its data folder. If the
 * package, component, installed package or installed component is missing, it throws and
 * initialization stops. The two bitmap helpers set ribbon button images from embedded resources.
 * They can replace the large image with a file named by a component parameter, and add an update
 * badge when asked.
 */
using System;
using System.IO;
using System.Reflection;
using Tallenex.Revit.Menu;

namespace EltaTo.RoofSplit
{
    class CurrentComponent
    {
        public static Ac.Products.Component Component;
        public static Ac.Products.InstalledComponent InstalledComponent;
        public static string ProgramDataFolder;

        static CurrentComponent()
        {
            // Touching CurrentPackage runs its static constructor first, so the package is loaded
            // before the component lookup.
            if (CurrentPackage.Package == null)
            {
                throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id +
                                    "')");
            }

            Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);

            if (Component == null)
            {
                throw new Exception("Software '" + CurrentComponentId.Id + "' not found in product '" +
                                    CurrentPackage.Package.Definition.Id + "')");
            }

            if (CurrentPackage.InstalledPackage == null)
            {
                throw new Exception("Failed to load installed product information for software '" +
                                    CurrentComponentId.Id + "')");
            }

            InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);

            if (InstalledComponent == null)
            {
                throw new Exception("Installed Software '" + CurrentComponentId.Id + "' not found in product '" +
                                    CurrentPackage.InstalledPackage.Id + "')");
            }
            // For example, a program location of C:\App gives C:\App\Data.
            ProgramDataFolder = Path.Combine(InstalledComponent.ProgramLocation, "Data");
        }


        internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
        {
            // The embedded resources are assigned first, so the button keeps them if the custom
            // image step or the badge step fails.
            mainButton.LargeImage = Properties.Resources.RoofFraming32x32;
            mainButton.SmallImage = Properties.Resources.RoofFraming16x16;

            try
            {
                // The optional ImageFileName parameter is resolved against the folder of the
                // running assembly. If the parameter or the file is missing, the resource image
                // stays. Reading Component here can also raise this type's initialization error,
                // which the empty catch ignores.
                var exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var fileName = Component.Parameters.GetValue("ImageFileName");
                if (fileName != null)
                {
                    var newPath = Path.Combine(exeDir, fileName);
                    if (File.Exists(newPath))
                    {
                        var bitmap = new System.Drawing.Bitmap(newPath);
                        mainButton.LargeImage = bitmap;
                    }
                }
            }
            catch
            {
            }

            if (update)
            {
                try
                {
                    System.Drawing.Image orgImage = mainButton.LargeImage;
                    // The badge is applied through a local reference, and the result is copied
                    // into a new Bitmap before it is set on the button.
                    EltaTo.Utilities.ImageUtils.AddUpdateImage(ref orgImage, Properties.Resources.recommendedupdate32);
                    mainButton.LargeImage = new System.Drawing.Bitmap(orgImage);
                }
                catch
                {
                }
            }
        }

        public static void SetBitmapForBidPushData(Autodesk.Revit.UI.PushButtonData mainButton, bool update)
        {
            // Both slots get the 32-pixel resource, but only the large image gets the update badge
            // below.
            mainButton.Image = EltaTo.Utilities.ImageUtils.BitmapToImageSource(Properties.Resources.RoofLayout_32x32);
            mainButton.LargeImage = EltaTo.Utilities.ImageUtils.BitmapToImageSource(Properties.Resources.RoofLayout_32x32);

            if (update)
            {
                try
                {
                    System.Drawing.Image orgLargeImage = Properties.Resources.RoofLayout_32x32;
                    EltaTo.Utilities.ImageUtils.AddUpdateImage(ref orgLargeImage, Properties.Resources.recommendedupdate32);
                    mainButton.LargeImage = EltaTo.Utilities.ImageUtils.BitmapToImageSource(new System.Drawing.Bitmap(orgLargeImage));
                }
                catch
                {
                }
            }
        }
    }
}
