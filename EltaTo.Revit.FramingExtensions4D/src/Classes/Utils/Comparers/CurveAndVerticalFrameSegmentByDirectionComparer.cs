using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders bounding curves of bays along a direction by the middle of their curves; one
    /// without a curve is placed by its vertical segment.
    /// </summary>
    public class CurveAndVerticalFrameSegmentByDirectionComparer : IComparer<CurveAndVerticalSegment>
    {
        private readonly XYZ_ByDirectionComparer _comparer;
        private readonly Document _doc;

        public CurveAndVerticalFrameSegmentByDirectionComparer(XYZ direction, Document doc)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
            _doc = doc;
        }

        public int Compare(CurveAndVerticalSegment x, CurveAndVerticalSegment y)
        {
            return _comparer.Compare(GetMiddle(x), GetMiddle(y));
        }

        private XYZ GetMiddle(CurveAndVerticalSegment item)
        {
            Curve curve = item?.C;
            return curve == null
                ? VerticalFrameSegmentByDirectionComparer.GetMiddle(item?.Seg, _doc)
                : (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2.0;
        }
    }
}
