using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The kinds of host the wall framing manager frames, as the framing state names them.
    /// </summary>
    public static class WallFramingHosts
    {
        /// <summary>
        /// A floor framed as a wall laid flat.
        /// </summary>
        public const FrameHostType FLOOR = FrameHostType.FloorFrame;
    }
}
