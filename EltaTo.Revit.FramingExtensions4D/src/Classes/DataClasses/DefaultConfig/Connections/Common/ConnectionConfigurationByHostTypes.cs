/*
 * Holds connection configurations, each tied to a set of wall types, and picks one for a
 * connecting wall. An entry whose types contain the wall's type wins; otherwise the first entry
 * flagged IsDefault is used, and otherwise the first entry.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
public class ConnectionConfigurationByHostTypes
{
    public List<ConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } = new List<ConnectionConfigAndSelectedWallTypes>();

    public ConnectionConfigurationByHostTypes()
    {
    }

    /// <summary>
    /// Returns a new list with one configuration per entry, in list order. An entry with a null
    /// Configuration adds null.
    /// </summary>
    public List<RotatableConnectionBase> GetAllConfigurations()
    {
        return new List<RotatableConnectionBase>( ConfigsByWallType.Select(x=>x.Configuration));
    }

    public RotatableConnectionBase PickConfig(Wall connectingWall = null)
    {
        // try match exact
        if (connectingWall?.WallType != null)
        {
            ConnectionConfigAndSelectedWallTypes wpTypes = ConfigsByWallType?
                .FirstOrDefault(x => x.Contains(connectingWall.WallType));

            // A matching entry whose Configuration is null does not end the search; it falls
            // through to the default lookup.
            if (wpTypes?.Configuration != null)
            {
                return wpTypes.Configuration;
            }
        }

        //2. Match by default - either first with IsDefault or First()
        ConnectionConfigAndSelectedWallTypes defaultVm = 
            ConfigsByWallType?
                .FirstOrDefault(x=>x.IsDefault) ??
            ConfigsByWallType?
            .FirstOrDefault();
        
        // Reached when the list is null or empty, so callers must handle a null configuration.
        if(defaultVm == null)
            return null;
        
        return defaultVm.Configuration;
    }
}
