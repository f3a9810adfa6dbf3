using System.IO;

namespace EltaTo.Utilities.FileUtils
{
    public class FileListProvider
    {
        private readonly string _folder;
        private readonly SearchOption _searchOption;

        public FileListProvider(string folder, SearchOption searchOption)
        {
            _folder = folder;
            _searchOption = searchOption;
        }

        /// <summary>
        /// The folder's files, only the family files (*.rfa) when familyFilesOnly is set, sorted by
        /// name; empty when the folder does not exist.
        /// </summary>
        public string[] GetObjectsFromPath(bool familyFilesOnly)
        {
            return GetFilesFiltered(_folder, familyFilesOnly ? "*.rfa" : "*", _searchOption) ?? new string[0];
        }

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
