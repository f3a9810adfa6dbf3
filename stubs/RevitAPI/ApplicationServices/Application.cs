// Stand-in for the host API (RevitAPI): Autodesk.Revit.ApplicationServices.Application, the running host session.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        public string VersionNumber { get; set; } = "2024";

        public string VersionName { get; set; } = "Autodesk Revit 2024";

        public string VersionBuild { get; set; } = "24.0.0.0";

        public string Username { get; set; } = "user";

        public double ShortCurveTolerance => 1.0 / 256.0;

        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths) => _libraryPaths = new Dictionary<string, string>(paths);
    }
}
