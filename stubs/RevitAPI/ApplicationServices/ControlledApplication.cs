// Stand-in for the host API (RevitAPI): Autodesk.Revit.ApplicationServices.ControlledApplication, the application as
// add-ins see it at start-up.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        /// <summary>
        /// Fixed, settable defaults here; the real ControlledApplication reports the running host's
        /// values, read-only.
        /// </summary>
        public string VersionNumber { get; set; } = "2024";

        public string VersionName { get; set; } = "Autodesk Revit 2024";

        public string VersionBuild { get; set; } = "24.0.0.0";

        public string SubVersionNumber { get; set; } = "2024.0";

        public LanguageType Language { get; set; } = LanguageType.English_USA;

        public ProductType Product { get; set; } = ProductType.Revit;

        public string SharedParametersFilename { get; set; } = string.Empty;

        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths) => _libraryPaths = new Dictionary<string, string>(paths);
    }
}
