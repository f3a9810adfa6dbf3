/*
 * Shared part of a per-wall-type connection entry: the default flag and the chosen wall types.
 * Contains tests a Revit wall type by its unique id, family name and type name.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class ConnectionConfigAndSelectedWallTypesBase
    {
        public bool IsDefault;
        public WallTypeSelectedItems SelectedTypes = new WallTypeSelectedItems();

        public bool Contains(HostObjAttributes wallType)
        {
            return SelectedTypes.Contains(wallType.UniqueId, wallType.FamilyName, wallType.Name);
        }
    }
}
