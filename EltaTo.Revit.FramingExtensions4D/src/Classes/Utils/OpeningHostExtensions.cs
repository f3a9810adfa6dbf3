using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class OpeningHostExtensions
    {
        /// <summary>
        /// The wall, floor or roof that hosts the opening (a door, window or generic opening);
        /// null for an element without such a host.
        /// </summary>
        public static HostObject GetHostObjectFromOpening(this Element opening)
        {
            return (opening as FamilyInstance)?.Host as HostObject;
        }
    }
}
