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

        /// <summary>
        /// Copies into the document the schedules of the project files (*.rvt) of the library
        /// folder that it has no schedule of the same name for, in one transaction, and returns how
        /// many were copied. Each library project is closed without saving.
        /// </summary>
        public static int DuplicateSchedulesFromLibrary(this UIDocument uiDoc, string libraryPath, SearchOption searchOption)
        {
            if (!Directory.Exists(libraryPath))
                return 0;

            var doc = uiDoc.Document;
            var names = new System.Collections.Generic.HashSet<string>(
                new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Select(x => x.Name));
            var copied = 0;
            using (var transaction = new Transaction(doc, "Duplicate Schedules From Library"))
            {
                transaction.Start();
                foreach (var file in Directory.GetFiles(libraryPath, "*.rvt", searchOption).OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    var source = doc.Application.OpenDocumentFile(file);
                    try
                    {
                        var schedules = new FilteredElementCollector(source).OfClass(typeof(ViewSchedule))
                            .Where(x => names.Add(x.Name)).Select(x => x.Id).ToList();
                        if (schedules.Count > 0)
                            copied += ElementTransformUtils.CopyElements(source, schedules, doc, Transform.Identity, new CopyPasteOptions()).Count;
                    }
                    finally
                    {
                        source.Close(false);
                    }
                }
                transaction.Commit();
            }
            return copied;
        }
    }
}
