using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
    /// <summary>
    /// The frame of a curtain wall host: the verticals of the curtain wall stand in the frame as
    /// its additional vertical elements rather than as studs, and the noggings run between them.
    /// </summary>
    public class CurtainWallProfileCurveModelCalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public CurtainWallProfileCurveModelCalculator(FramingHost frameHost, FrameDatumPlane plane, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// True when the host is a curtain wall and a vertical of it stands in the frame as an
        /// additional vertical element.
        /// </summary>
        public bool IsAtLeastOneVerticalNotStud => CurtainWallAnalyzer.IsCurtainWall(_frameHost) && _frame?.AdditionalElementsManager?.Vertical?.Any() == true;
    }
}
