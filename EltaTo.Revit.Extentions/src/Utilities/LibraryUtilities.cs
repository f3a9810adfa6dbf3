using System.IO;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Where the installed component library lies, and its metric or imperial part.
    /// </summary>
    public static class LibraryUtilities
    {
        /// <summary>
        /// The library location the component was installed with, environment variables expanded
        /// and without a trailing separator (callers append one); empty when none is known.
        /// </summary>
        public static string GetInstalledLibraryLocation(this string libraryLocation)
        {
            if (string.IsNullOrWhiteSpace(libraryLocation))
                return string.Empty;
            return System.Environment.ExpandEnvironmentVariables(libraryLocation.Trim()).TrimEnd('\\', '/');
        }

        /// <summary>
        /// The library folder of a unit system: "Imperial" for imperial units, "Metric" for every
        /// other unit system.
        /// </summary>
        public static string GetLibraryName(this DisplayUnit displayUnit)
        {
            return displayUnit == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";
        }

        /// <summary>
        /// The unit system's folder in the installed library, made when createIfMissing is set.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string installedLibraryLocation, bool createIfMissing)
        {
            var location = Path.Combine(installedLibraryLocation ?? string.Empty, displayUnit.GetLibraryName());
            if (createIfMissing && !Directory.Exists(location))
                Directory.CreateDirectory(location);
            return location;
        }
    }
}
