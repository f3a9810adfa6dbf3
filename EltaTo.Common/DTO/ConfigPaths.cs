using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Common.DTO
{
    /// <summary>
    /// The locations for configuration files; the selected one is active.
    /// </summary>
    public class ConfigPaths
    {
        public List<ConfigPath> Configs { get; set; } = new List<ConfigPath>();

        /// <summary>
        /// The selected location, else the first one; null when there is none.
        /// </summary>
        public ConfigPath GetConfigPath()
        {
            return Configs?.FirstOrDefault(x => x.IsSelected) ?? Configs?.FirstOrDefault();
        }

        /// <summary>
        /// The path text of the active location.
        /// </summary>
        public string GetPath()
        {
            return GetConfigPath()?.PathText;
        }
    }
}
