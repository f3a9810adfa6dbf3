/*
 * Looks up the component and installed component for the id in CurrentComponentId through
 * CurrentPackage, once per process in a static constructor, and derives the component's data
 * folder. Each lookup needs the one before it, so the checks run in this order and throw at the
 * first missing piece. If the constructor throws, every later use of this type throws again for
 * the rest of the process.
 */
using Tallenex.Revit.Menu;
using System;
using System.IO;
using SoftwarePackage = Ac.Products.Package;

namespace EltaTo.Revit.FramingDimensioning.Plugin;
internal class CurrentComponent
{
    public static Ac.Products.Component Component;
    public static Ac.Products.InstalledComponent InstalledComponent;
    public static string ProgramDataFolder;

    static CurrentComponent()
    {
        // Check if current package exist
        if (CurrentPackage.Package == null)
        {
            throw new Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
        }

        // Current component
        Component = CurrentPackage.Package.Components.GetComponent(CurrentComponentId.Id);
        // The message names both the component id and the package id, so it shows which pair
        // failed to match.
        if (Component == null)
        {
            throw new Exception(
                "Software '" +
                CurrentComponentId.Id +
                "' not found in product '" +
                CurrentPackage.Package.Definition.Id +
                "')");
        }

        // Check if current installed package exist
        if (CurrentPackage.InstalledPackage == null)
        {
            throw new Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
        }

        // Current installed component
        InstalledComponent = CurrentPackage.InstalledPackage.InstalledComponents.GetInstalledComponent(CurrentComponentId.Id);
        if (InstalledComponent == null)
        {
            throw new Exception(
                "Installed Software '" +
                CurrentComponentId.Id +
                "' not found in product '" +
                CurrentPackage.InstalledPackage.Id +
                "')");
        }

        // Data folder
        // ReSharper disable once AssignNullToNotNullAttribute
        ProgramDataFolder = Path.Combine(InstalledComponent.ProgramLocation, "Data");
    }

    internal static void SetBitmapForMainButton(DropDownButton mainButton, bool update)
    {
    }
}
