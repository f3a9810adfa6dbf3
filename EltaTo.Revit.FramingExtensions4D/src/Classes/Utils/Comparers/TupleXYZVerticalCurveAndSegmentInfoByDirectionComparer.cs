using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders the points where a line meets the upright curves of a frame along a direction (the
    /// frame's start-to-end direction), so the curves come from the frame's start to its end.
    /// </summary>
    public class TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer : IComparer<Tuple<XYZ, CurveAndVerticalSegment>>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        public TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(XYZ direction, Document doc)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, CurveAndVerticalSegment> x, Tuple<XYZ, CurveAndVerticalSegment> y)
        {
            return _pointComparer.Compare(x.Item1, y.Item1);
        }
    }
}
