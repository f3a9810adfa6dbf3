/*
 * Holds the T-connection configurations, each tied to a set of wall types, and picks the one that
 * applies to a connecting wall.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class TConnectionConfigAndSelectedWallTypes : ConnectionConfigAndSelectedWallTypesBase
    {
        public RotatableConnectionBase TConfiguration;
    }
    public class TConnectionConfiguration
    {
        public List<TConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } = new List<TConnectionConfigAndSelectedWallTypes>();

        /// <summary>
        /// Returns a fresh list in entry order; an entry without a configuration contributes null.
        /// </summary>
        public List<RotatableConnectionBase> GetAllTConfigurationConfigs()
        {
            return new List<RotatableConnectionBase>(ConfigsByWallType.Select(x => x.TConfiguration));
        }

        /// <summary>
        /// Fallback order: the first entry that contains the wall's type, if it has a
        /// configuration; else the first IsDefault entry; else the first entry. Returns null for a
        /// null or empty list. With no match and no default flag, entry 0 wins.
        /// </summary>
        public RotatableConnectionBase PickTConfig(Wall connectingWall)
        {
            if (connectingWall?.WallType != null)
            {
                var t = ConfigsByWallType?.FirstOrDefault(x => x.Contains(connectingWall.WallType));
                if (t?.TConfiguration != null)
                {
                    return t.TConfiguration;
                }
            }
            var defConfig = ConfigsByWallType?.FirstOrDefault(x => x.IsDefault) ??
                            ConfigsByWallType?.FirstOrDefault();

            return defConfig?.TConfiguration;
            
        }
    }
}
