using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Puts additional horizontal noggings that run the length of the frame, measured from the
    /// point their settings lock them to.
    /// </summary>
    public class AdditionalHorizontalLongNoggingsCreator
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly WallFramingManager _frameManager;
        private readonly List<OrientedXYZBox> _openingBoxes;

        public AdditionalHorizontalLongNoggingsCreator(TotalFrame frame, FramingHost frameHost, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes)
        {
            _frame = frame;
            _frameHost = frameHost;
            _frameManager = frameManager;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
        }

        /// <summary>
        /// The point the height of the noggings is measured from: the lowest end of the member
        /// they are measured from (the member they start at where none is chosen), with that
        /// member's line. Null when the member is not known.
        /// </summary>
        public static XYZ GetMeasureBasePoint(out Line measureLine, AdditionalElementCreateData data, XYZ bottomToTop, TotalFrame frame)
        {
            var segment = data?.MeasureFromSegment ?? data?.StartSegment;
            if (segment != null && frame != null)
            {
                segment.GetSegmentBeamAndRefreshInfo(GLOBAL_SETTINGS.DocumentStatic, frame);
            }

            measureLine = segment?.SegmentLine;
            if (measureLine == null)
            {
                return null;
            }

            return new[] { measureLine.GetEndPoint(0), measureLine.GetEndPoint(1) }.OrderBy(x => x.DotProduct(bottomToTop)).First();
        }

        /// <summary>
        /// Puts the number-th nogging of the group at its distance above the measure point,
        /// running from the member it starts at to the member it ends at, and keeps it on the
        /// frame.
        /// </summary>
        public void CreateUpdate(AdditionalElementCreateData groupSegment, AdditionalElementCreateData data, int number)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var basePoint = GetMeasureBasePoint(out _, data, fv.BottomToTop, _frame);
            if (basePoint == null)
            {
                return;
            }

            groupSegment.NumberInGroup = number;
            var origin = basePoint + fv.BottomToTop * groupSegment.DistanceFromMeasureSegment;
            groupSegment.InitAndSetCurve(Line.CreateBound(origin, origin + fv.LeftToRight));
            AdditionalHorizontalGroupUpdater.Place(groupSegment, _frameManager, _frameHost.Document, _openingBoxes);
            if (!_frame.AdditionalElementsManager.Horizontal.Contains(groupSegment))
            {
                _frame.AdditionalElementsManager.Horizontal.Add(groupSegment);
            }
        }
    }
}
