using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Finds where the position of an additional vertical support stud is measured from.
    /// </summary>
    public class VerticalSupportUtility
    {
        private readonly AdditionalVerticalAdditionalStudCreateData _data;
        private readonly WallFramingManager _frameManager;

        public VerticalSupportUtility(AdditionalVerticalAdditionalStudCreateData data, WallFramingManager frameManager)
        {
            _data = data;
            _frameManager = frameManager;
        }

        /// <summary>
        /// The end of the member the stud stands on (its start segment, found again in the frame)
        /// that comes first along the frame, or last when the stud is measured from the end; null
        /// when that member is not known.
        /// </summary>
        public XYZ GetOriginPoint()
        {
            var startSegment = _data?.StartSegment;
            if (startSegment == null)
            {
                return null;
            }

            startSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager.Frame);
            var line = startSegment.SegmentLine;
            if (line == null)
            {
                return null;
            }

            var leftToRight = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var ends = new[] { line.GetEndPoint(0), line.GetEndPoint(1) }.OrderBy(x => x.DotProduct(leftToRight)).ToList();
            return _data.Settings.LockToElementSettings.LockDirectionForm == MeasureDirection.FromEnd ? ends.Last() : ends.First();
        }
    }
}
