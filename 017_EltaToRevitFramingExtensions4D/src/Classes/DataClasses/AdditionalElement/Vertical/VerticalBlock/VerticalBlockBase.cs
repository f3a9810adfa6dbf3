using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock
{
    /// <summary>
    /// What the updaters of vertical blocks share: the frame being updated and its outline, and
    /// the point a block is measured from.
    /// </summary>
    public abstract class VerticalBlockBase
    {
        protected readonly WallFramingManager _frameManager;

        protected readonly FramePolygon _framePolygon;

        protected VerticalBlockBase(WallFramingManager frameManager, FramePolygon framePolygon)
        {
            _frameManager = frameManager;
            _framePolygon = framePolygon;
        }
    }
}
