using System.IO;

namespace EltaTo.Utilities.FileUtils
{
    public static class FileListProvider
    {
        /// <summary>
        /// The files of the folder matching the pattern (e.g. "*.xml"), sorted by name; null when
        /// the folder does not exist.
        /// </summary>
        public static string[] GetFilesFiltered(string folder, string filter, SearchOption searchOption)
        {
            if (!Directory.Exists(folder))
                return null;
            var files = Directory.GetFiles(folder, filter, searchOption);
            System.Array.Sort(files);
            return files;
        }
    }
}
