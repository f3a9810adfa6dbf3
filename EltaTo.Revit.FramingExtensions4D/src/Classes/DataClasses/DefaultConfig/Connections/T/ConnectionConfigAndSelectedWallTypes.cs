/*
 * Pairs the default flag and wall-type selection with the rotatable connection configuration used
 * for those wall types.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class ConnectionConfigAndSelectedWallTypes : ConnectionConfigAndSelectedWallTypesBase
    {
        public RotatableConnectionBase Configuration;
    }
}
