using System;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Applications
{
    /// <summary>
    /// The smart dimensions' start in the host.
    /// </summary>
    public class StartUp
    {
        /// <summary>
        /// The id under which the smart dimensions' dockable panel is known to the host.
        /// </summary>
        public static Guid dockGuid = new Guid("5C8B4E0A-3F1D-4A7B-9E26-1D0B7C4F8A31");
    }
}
