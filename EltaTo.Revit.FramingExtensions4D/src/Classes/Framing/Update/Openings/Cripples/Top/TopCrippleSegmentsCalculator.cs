using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The top cripples of an opening: each stands on the header's top face, at its place in the
    /// zone over the header, and reaches up to what the insert line provider finds above it.
    /// </summary>
    public class TopCrippleSegmentsCalculator : CrippleSegmentsCalculatorBase
    {
        private readonly TopCrippleInsertLineProvider _lineProvider;

        public TopCrippleSegmentsCalculator(TotalFrame frame, TopCrippleInsertLineProvider lineProvider, bool useVerticalSegments,
            List<VerticalFrameSegment> verticalSegments)
            : base(frame, useVerticalSegments, verticalSegments)
        {
            _lineProvider = lineProvider;
        }

        protected override XYZ GetZoneStart(CripplePlacementData placementData)
        {
            return placementData?.GeomericInfo?.CrippleZoneStartPoint;
        }

        /// <summary>
        /// From where the provider starts the line over the place (the opening's top edge raised by
        /// its top offset and the header) up to the top of the provider's line; a unit length up
        /// when the provider finds nothing.
        /// </summary>
        protected override Line GetSegmentLine(XYZ placeOnOpening)
        {
            XYZ top = null;
            XYZ start = placeOnOpening;
            try
            {
                top = _lineProvider?.GetTopCrippleInsertLineData(ref start)?.InsertLine?.GetEndPoint(1);
            }
            catch
            {
            }

            if (top == null || (top - start).DotProduct(BottomToTop) < 1e-6)
            {
                top = start + BottomToTop;
            }

            return Line.CreateBound(start, start + BottomToTop * (top - start).DotProduct(BottomToTop));
        }
    }
}
