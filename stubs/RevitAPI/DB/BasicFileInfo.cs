// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BasicFileInfo, what a model file tells without being opened.
// The stand-in reads no model file format: a file that exists counts as saved by this version of the host.
namespace Autodesk.Revit.DB
{
    public class BasicFileInfo : APIObject
    {
        private BasicFileInfo(string path)
        {
            if (!System.IO.File.Exists(path))
                throw new Exceptions.ArgumentException("The file does not exist.");
            IsSavedInCurrentVersion = true;
        }

        public bool IsSavedInCurrentVersion { get; }

        /// <summary>The host version the file was saved in: this one's, as the stand-in reads no file format.</summary>
        public string GetSavedInVersion() => new ApplicationServices.Application().VersionNumber;

        public static BasicFileInfo Extract(string file) => new BasicFileInfo(file);
    }
}
