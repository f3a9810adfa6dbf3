/*
 * Indexes files by file name without extension across the given directories, then loads a whole
 * family or a single named type from the first file indexed under a family name. Init must run
 * before the load methods; without it, FindFamily fails, and the loaders swallow that and return
 * null. RfaFilesInMainLibraryDirectory indexes one directory at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities.FileUtils;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    public class RfaFilesInDirectories
    {
        /// <summary>
        /// Keeps every path sharing a name, in directory order; FindFamily uses only the first.
        /// </summary>
        protected Dictionary<string, List<string>> _familyNameToFileMap;

        /// <summary>
        /// Rebuilds the index from scratch, so a second call drops the earlier directories.
        /// </summary>
        public void Init(List<string> familyDirectories)
        {
            _familyNameToFileMap = new Dictionary<string,List<string>>();

            foreach (var familyDirectory in familyDirectories)
            {
                // Only the top level of each directory is indexed.
                var files = new FileListProvider(familyDirectory, SearchOption.TopDirectoryOnly).GetObjectsFromPath(true);
                foreach (var file in files)
                {
                    var familyName = Path.GetFileNameWithoutExtension(file);
                    // A name found in two directories keeps both paths. For example, with dirs A
                    // and B both holding Beam.rfa, A\Beam.rfa is used.
                    if (_familyNameToFileMap.ContainsKey(familyName))
                    {
                        _familyNameToFileMap[familyName].Add(file);
                    }
                    else
                    {
                        _familyNameToFileMap.Add(familyName, new List<string>() {file});
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string for unknown names, which the callers treat as not found.
        /// </summary>
        protected string FindFamily(string familyName)
        {
            if (_familyNameToFileMap.ContainsKey(familyName))
            {
                return _familyNameToFileMap[familyName].FirstOrDefault();
            }

            return string.Empty; 
        }
 
        /// <summary>
        /// Returns null for a blank name, an unknown name or any exception; exceptions are
        /// swallowed.
        /// </summary>
        public Family LoadFamily(Document doc, string familyName)
        {
            Family result = null; 

            //search for rfa file
            try
            {
                if (string.IsNullOrWhiteSpace(familyName))
                {
                    return result;
                }

                var familyFilePath = FindFamily(familyName);

                if (string.IsNullOrWhiteSpace(familyFilePath))
                {
                    return result;
                }
                LoadFamilyResult lr = LoadFamilyResult.NotLoaded; 
                // The load result written to lr is not used further.
                result = doc.LoadFamilyDoNotOverwriteParameters(familyFilePath, false, ref lr, string.Empty); 
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Loads only the named type from the family file. typeToLoad stays null when the name is
        /// blank or unknown, the load fails, or an exception is swallowed.
        /// </summary>
        public FamilySymbol LoadTypeByNameInTxtFile(Document doc, string familyName, string typeName)
        {
            FamilySymbol typeToLoad = null;

            //search for rfa file
            try
            {
                if (string.IsNullOrWhiteSpace(familyName))
                {
                    return typeToLoad;
                }

                var familyFilePath = FindFamily(familyName);

                if (string.IsNullOrWhiteSpace(familyFilePath))
                {
                    return typeToLoad;
                }
                var loadOptions = new EltaTo.ElementExtentions.FamilyLoaderOptions.FamilyLoadOptionsDoNotOvewrite();
                // The returned bool is ignored; the out parameter alone carries the result.
                doc.LoadFamilySymbol(familyFilePath, typeName, loadOptions, out typeToLoad);
            }
            catch
            {
            }
            return typeToLoad;
        }
    }

    /// <summary>
    /// Indexes just the given main families directory when constructed.
    /// </summary>
    public class RfaFilesInMainLibraryDirectory : RfaFilesInDirectories
    {
        public RfaFilesInMainLibraryDirectory(string mainFamiliesDirectory)
        {
            Init(new List<string>() { mainFamiliesDirectory});
        }
       
    }
}
