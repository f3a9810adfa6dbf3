using EltaTo.Repository.Configuration.Interfaces;

namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// Which configuration is meant: its name and its GUID, copied from the configuration.
    /// </summary>
    public class ConfigurationNameAndGuid : IConfiguration
    {
        public ConfigurationNameAndGuid()
        {
        }

        public ConfigurationNameAndGuid(IConfiguration configuration)
        {
            ConfigurationName = configuration?.ConfigurationName;
            GUID = configuration?.GUID;
        }

        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        /// <summary>
        /// The choice of no configuration, shown under the given name.
        /// </summary>
        public static ConfigurationNameAndGuid GetNone(string displayName)
        {
            return new ConfigurationNameAndGuid { ConfigurationName = displayName, GUID = string.Empty };
        }
    }
}
