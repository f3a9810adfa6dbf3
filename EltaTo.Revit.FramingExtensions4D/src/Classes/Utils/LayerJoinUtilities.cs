using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How the layers of two walls meet at a join.
    /// </summary>
    public static class LayerJoinUtilities
    {
        /// <summary>
        /// A wall that butts into another at a T leaves the other's layer whole only where its own
        /// members may run on into that layer: the plates of a timber frame lap over the plates of
        /// the wall they meet, and logs cross one another at a notch. Steel tracks and the layers
        /// laid over a frame (nailers, sidings, battens, secondary frames) stop at the face they
        /// meet, so the layer they cross is split there (a gap in the layer).
        /// </summary>
        public static bool IsTJoinAllowedWithoutSplits(ConfigurationType frameType)
        {
            return frameType == ConfigurationType.Wood || frameType == ConfigurationType.WoodLog;
        }
    }
}
