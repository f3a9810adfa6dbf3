using System.IO;
using EltaTo.Repository.Data.Xml.Implemantations;

namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// Stores the name of the default configuration in a file within a configuration folder.
    /// </summary>
    public class DefaultConfigurationNameProvider
    {
        public static string FileName { get; set; } = "_Default_Configuration.xml";

        public string ConfigurationName { get; set; } = "";

        private string _path;

        public DefaultConfigurationNameProvider()
        {
        }

        /// <summary>
        /// A provider for the configuration folder at the path, its name not read yet (see
        /// GetDefaultConfig); Persist writes into that folder.
        /// </summary>
        public DefaultConfigurationNameProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The default configuration name as the folder of this provider holds it now.
        /// </summary>
        public DefaultConfigurationNameProvider GetDefaultConfig()
        {
            return GetDefaultConfigInfo(_path);
        }

        /// <summary>
        /// Errors are swallowed, so a failed write leaves the previous file or none.
        /// </summary>
        public void Persist(string path)
        {
            try
            {
                XmlFullReader<DefaultConfigurationNameProvider>.Create(Path.Combine(path, FileName)).SerializeItem(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the name into the folder it was read from.
        /// </summary>
        public void Persist()
        {
            Persist(_path);
        }

        /// <summary>
        /// A missing or unreadable file gives a new instance with an empty name, never null.
        /// </summary>
        public static DefaultConfigurationNameProvider GetDefaultConfigInfo(string path)
        {
            try
            {
                var result = XmlFullReader<DefaultConfigurationNameProvider>.Create(Path.Combine(path, FileName)).DeserializeItem();
                if (result != null)
                {
                    result._path = path;
                    return result;
                }
            }
            catch
            {
            }
            return new DefaultConfigurationNameProvider { _path = path };
        }
    }
}
