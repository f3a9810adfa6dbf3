using System;

namespace EltaTo.Common.DTO
{
    /// <summary>
    /// One location for configuration files; the selected one is the active location.
    /// </summary>
    public class ConfigPath
    {
        public PathType Type { get; set; }
        public Guid Uid { get; set; }
        public bool IsSelected { get; set; }
        public string PathText { get; set; }

        public ConfigPath()
        {
        }

        public static ConfigPath Create(PathType type, Guid uid, bool isSelected, string pathText)
        {
            return new ConfigPath
            {
                Type = type,
                Uid = uid,
                IsSelected = isSelected,
                PathText = pathText
            };
        }

        /// <summary>
        /// A new, unselected location of the given kind with no path yet.
        /// </summary>
        public static ConfigPath CreateEmpty(PathType type)
        {
            return Create(type, Guid.NewGuid(), false, string.Empty);
        }
    }
}
