using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Measures of the ends of the frame a wall framing manager builds.
    /// </summary>
    public class FrameEndsCalculator
    {
        private readonly WallFramingManager _framingManager;

        public FrameEndsCalculator(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
        }

        /// <summary>
        /// How far the end members on the given side are set in from the frame's end; 0 when the
        /// frame has no end there.
        /// </summary>
        public double GetSideFamilySymbolOffset(FrameSide side)
        {
            return FrameEndUtils.GetSideFamilySymbolOffset(side, _framingManager.Frame, _framingManager.FrameHost?.Document, 0);
        }
    }
}
