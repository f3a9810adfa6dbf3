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

        /// <summary>
        /// Makes the path the text of the active location; a personal location is made for it when
        /// there is none.
        /// </summary>
        public void SetPath(string path)
        {
            var active = GetConfigPath();
            if (active == null)
            {
                Configs.Add(ConfigPath.Create(PathType.Personal, System.Guid.NewGuid(), true, path));
                return;
            }
            active.PathText = path;
        }
    }
}
