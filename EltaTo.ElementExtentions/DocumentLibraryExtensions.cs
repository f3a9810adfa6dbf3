using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementExtentions
{
    public static class DocumentLibraryExtensions
    {
        // "Wall.0003.rfa" is the host's backup of "Wall.rfa".
        private static readonly Regex BackupFileName = new Regex(@"\.\d{4}\.rfa$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Loads every family file (*.rfa) of the library folder into the document and returns how
        /// many were loaded. Backup copies are skipped when skipBackupFiles is set. A folder
        /// without families (or a missing one) shows noFamiliesMessage under the caption when
        /// showMessageIfEmpty is set. A family that fails to load is skipped, unless throwOnError
        /// is set.
        /// </summary>
        public static int LoadAllRfaFromLibrary(this Document doc, string libraryPath, bool showMessageIfEmpty,
            string noFamiliesMessage, string caption, bool overwriteFamilies, SearchOption searchOption,
            bool overwriteParameters, bool skipBackupFiles = true, bool throwOnError = false)
        {
            var files = Directory.Exists(libraryPath)
                ? Directory.GetFiles(libraryPath, "*.rfa", searchOption)
                    .Where(file => !skipBackupFiles || !BackupFileName.IsMatch(file))
                    .OrderBy(file => file, StringComparer.OrdinalIgnoreCase)
                    .ToList()
                : new System.Collections.Generic.List<string>();

            if (files.Count == 0)
            {
                if (showMessageIfEmpty)
                    TaskDialog.Show(caption, noFamiliesMessage);
                return 0;
            }

            var loadOptions = new FamilyLoadOptions(overwriteFamilies, overwriteParameters);
            var loaded = 0;
            foreach (var file in files)
            {
                try
                {
                    if (doc.LoadFamily(file, loadOptions, out _))
                        loaded++;
                }
                catch
                {
                    if (throwOnError)
                        throw;
                }
            }

            return loaded;
        }
    }
}
