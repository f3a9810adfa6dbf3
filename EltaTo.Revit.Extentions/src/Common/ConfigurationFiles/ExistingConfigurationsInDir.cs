/*
 * Keeps a list of configuration GUID strings in a file, named by FileName, inside a directory. The
 * file is written as XML through ApplicationData even though its extension is .txt.
 * GetFromDirectory loads it, and Pesist writes it back. Both methods swallow exceptions, so a
 * failed load quietly yields an empty list and a failed save is silent.
 */
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;

using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.ConfigurationFiles
{

    public class ExistingConfigurationsInDir
    {
        public List<string> ConfigurationsGUIDS { get => _configurationsGUIDS; set => _configurationsGUIDS = value; }

        private List<string> _configurationsGUIDS = new List<string>();

        /// <summary>
        /// Public, static and writable, so assigning it changes the file used by every later load
        /// and save in the process.
        /// </summary>
        public static string FileName = "_CopiedConfigs.txt";

        public ExistingConfigurationsInDir() { }

        public static ExistingConfigurationsInDir GetFromDirectory(string fullPathToDirectory)
        {
            try
            {
                var fullPathToFile = System.IO.Path.Combine(fullPathToDirectory, FileName);

                // Checking existence first means a missing file goes straight to the empty
                // fallback without calling the deserializer.
                if (System.IO.File.Exists(fullPathToFile))
                {
                    var result = ApplicationData.DeserializeXmlFromPath(typeof(ExistingConfigurationsInDir), fullPathToFile, false) as ExistingConfigurationsInDir;
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            catch { }

            return new ExistingConfigurationsInDir();
        }

        public void Pesist(string fullPathToDirectory)
        {
            try
            {
                var fullPathToFile = System.IO.Path.Combine(fullPathToDirectory, FileName);

                ApplicationData.SerializeXmlWithPath(this, fullPathToFile);
            }
            catch { }
        }
    }
}
