using System.IO;
using System.Linq;

namespace EltaTo.Utilities
{
    /// <summary>
    /// File and folder operations used across the add-ins.
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Creates the folder with every missing parent.
        /// </summary>
        public static void CreateDirectory(this string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the file when it is there, read-only or not; a missing file is not an error.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        /// <summary>
        /// Copies the file, overwriting the destination.
        /// </summary>
        public static void CopyFile(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath, true);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// A path is valid when it is rooted and names an existing folder.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            try
            {
                return Path.IsPathRooted(path) && Directory.Exists(path);
            }
            catch
            {
                return false;
            }
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        public static void RenameDirectory(string path, string newPath)
        {
            if (Directory.Exists(path) && !Directory.Exists(newPath))
                Directory.Move(path, newPath);
        }

        /// <summary>
        /// Copies the folder's files that match the pattern, and its subfolders, into the
        /// destination, creating folders as needed; existing files are replaced when forceCopy is set.
        /// </summary>
        public static void CopyDirectoryAndSubDirectories(string sourcePath, string destinationPath, bool forceCopy, string searchPattern = "*")
        {
            Directory.CreateDirectory(destinationPath);
            foreach (var file in Directory.GetFiles(sourcePath, searchPattern))
            {
                File.Copy(file, Path.Combine(destinationPath, Path.GetFileName(file)), forceCopy);
            }

            foreach (var directory in Directory.GetDirectories(sourcePath))
            {
                CopyDirectoryAndSubDirectories(directory, Path.Combine(destinationPath, Path.GetFileName(directory)), forceCopy, searchPattern);
            }
        }

        /// <summary>
        /// A folder with no files or subfolders; a missing folder counts as empty.
        /// </summary>
        public static bool IsDirectoryEmpty(string path)
        {
            return !Directory.Exists(path) || !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// The folder that holds the file or folder; a trailing separator is ignored.
        /// </summary>
        public static string GetParentDirectory(string path)
        {
            return Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }
    }
}
