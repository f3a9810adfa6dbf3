using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    /// <summary>
    /// The cripple studs an opening needs on one side (over its header or under its sill): one
    /// segment a place. The places are those of the placement data (the first at its offset from
    /// the start of the cripple zone, then one a spacing), or, when the cripples align with other
    /// studs, where those studs stand within the zone.
    /// </summary>
    public abstract class CrippleSegmentsCalculatorBase
    {
        protected readonly TotalFrame _frame;
        private readonly bool _useVerticalSegments;
        private readonly List<VerticalFrameSegment> _verticalSegments;

        protected CrippleSegmentsCalculatorBase(TotalFrame frame, bool useVerticalSegments, List<VerticalFrameSegment> verticalSegments)
        {
            _frame = frame;
            _useVerticalSegments = useVerticalSegments;
            _verticalSegments = verticalSegments ?? new List<VerticalFrameSegment>();
        }

        protected XYZ LeftToRight => _frame.CommonWallFrameInfo.FrameV.LeftToRight;

        protected XYZ BottomToTop => _frame.CommonWallFrameInfo.FrameV.BottomToTop;

        public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
        {
            var result = new List<VerticalFrameSegment>();
            XYZ zoneStart = GetZoneStart(placementData);
            if (placementData == null || zoneStart == null || placementData.IsUseFixedNumberAndZero())
            {
                return result;
            }

            foreach (XYZ place in GetPlaces(placementData, zoneStart))
            {
                Line line = GetSegmentLine(place);
                if (line != null)
                {
                    result.Add(new VerticalFrameSegment(line, result.Count));
                }
            }

            return result;
        }

        /// <summary>
        /// Where on the opening's edge the cripple zone starts; null when there is none.
        /// </summary>
        protected abstract XYZ GetZoneStart(CripplePlacementData placementData);

        /// <summary>
        /// The line of the cripple standing at the place on the opening's edge.
        /// </summary>
        protected abstract Line GetSegmentLine(XYZ placeOnOpening);

        private IEnumerable<XYZ> GetPlaces(CripplePlacementData placementData, XYZ zoneStart)
        {
            if (!_useVerticalSegments)
            {
                return Enumerable.Range(0, System.Math.Max(0, placementData.NeededCount))
                    .Select(i => zoneStart + LeftToRight * (placementData.StartOffset + i * placementData.Spacing));
            }

            double length = placementData.Length;
            return _verticalSegments
                .Select(x => x?.ProfileCurve?.GetCurve())
                .Where(x => x != null)
                .Select(x => (x.GetEndPoint(0) - zoneStart).DotProduct(LeftToRight))
                .Where(x => x > -1e-6 && x < length + 1e-6)
                .Distinct()
                .OrderBy(x => x)
                .Select(x => zoneStart + LeftToRight * x);
        }
    }
}
