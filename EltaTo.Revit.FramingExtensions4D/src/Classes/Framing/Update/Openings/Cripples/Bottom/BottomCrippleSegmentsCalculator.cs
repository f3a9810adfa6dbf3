using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    /// <summary>
    /// The bottom cripples of an opening: each ends on the sill's line, in the zone under the
    /// sill, and reaches down to what the insert line provider finds below it.
    /// </summary>
    public class BottomCrippleSegmentsCalculator : CrippleSegmentsCalculatorBase
    {
        private readonly BottomCrippleInsertLineProvider _lineProvider;
        private readonly Line _sillLine;

        public BottomCrippleSegmentsCalculator(TotalFrame frame, BottomCrippleInsertLineProvider lineProvider, Line sillLine,
            bool useVerticalSegments, List<VerticalFrameSegment> verticalSegments)
            : base(frame, useVerticalSegments, verticalSegments)
        {
            _lineProvider = lineProvider;
            _sillLine = sillLine;
        }

        /// <summary>
        /// The sill line's end farther to the left; without a sill line, the zone's start laid on
        /// the opening.
        /// </summary>
        protected override XYZ GetZoneStart(CripplePlacementData placementData)
        {
            if (_sillLine == null)
            {
                return placementData?.GeomericInfo?.CrippleZoneStartPoint;
            }

            XYZ p0 = _sillLine.GetEndPoint(0);
            XYZ p1 = _sillLine.GetEndPoint(1);
            return p0.DotProduct(LeftToRight) <= p1.DotProduct(LeftToRight) ? p0 : p1;
        }

        /// <summary>
        /// From the bottom of the provider's line up to the place; a unit length down when the
        /// provider finds nothing.
        /// </summary>
        protected override Line GetSegmentLine(XYZ placeOnOpening)
        {
            XYZ bottom = null;
            try
            {
                XYZ end = placeOnOpening;
                bottom = _lineProvider?.GetBottomCrippleInsertLine(ref end)?.InsertLine?.GetEndPoint(0);
            }
            catch
            {
            }

            double depth = bottom == null ? 0 : (placeOnOpening - bottom).DotProduct(BottomToTop);
            if (depth < 1e-6)
            {
                depth = 1;
            }

            return Line.CreateBound(placeOnOpening - BottomToTop * depth, placeOnOpening);
        }
    }
}
