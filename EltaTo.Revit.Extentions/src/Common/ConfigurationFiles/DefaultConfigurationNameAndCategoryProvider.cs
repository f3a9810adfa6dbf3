/*
 * Stores a configuration name, a category name and a group name as an XML file, named by the
 * static FileName, inside a given directory. GetDefaultConfigInfo deserializes that file and falls
 * back to a fresh instance with empty names. Persist writes the current instance back to the same
 * file name in the directory it is given. Both methods swallow every exception, so callers never
 * see I/O or serialization errors and cannot tell success from failure. FileName is static, so
 * changing it redirects every later read and write.
 */
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.Common.ConfigurationFiles
{

    public class DefaultConfigurationNameAndCategoryProvider
    {

        public static string FileName { get => _fileName; set => _fileName = value; }

        public string ConfigurationName { get; set; } = "";

        public string CategoryName { get; set; } = "";

        public string GroupName { get; set; } = "";

        string _fullPath;

        private static string _fileName = "_Default_Configuration.xml";

        public DefaultConfigurationNameAndCategoryProvider()
        { }

        public DefaultConfigurationNameAndCategoryProvider(string path)
        {
            _fullPath = System.IO.Path.Combine(path, _fileName);
        }

        public void Persist(string path)
        {
            try
            {
                ApplicationData.SerializeXmlWithPath(this, System.IO.Path.Combine(path, _fileName));
            }
            catch { }
        }

        public static DefaultConfigurationNameAndCategoryProvider GetDefaultConfigInfo(string path)
        {
            try
            {
                var fullPath = System.IO.Path.Combine(path, _fileName);

                var result = ApplicationData.DeserializeXmlFromPath(typeof(DefaultConfigurationNameAndCategoryProvider), fullPath, false) as DefaultConfigurationNameAndCategoryProvider;

                if (result != null)
                {
                    result._fullPath = fullPath;
                    return result;
                }
            }
            catch { }

            // Reached when the file is missing, unreadable or deserializes to something other than
            // this type; the returned instance keeps all three names as empty strings.
            return new DefaultConfigurationNameAndCategoryProvider(path);
        }
    }
}
