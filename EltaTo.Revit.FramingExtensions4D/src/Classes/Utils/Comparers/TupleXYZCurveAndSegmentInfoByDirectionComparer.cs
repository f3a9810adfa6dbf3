/*
 * Sorts intersection points that come paired with outline curve info by handing just the point of
 * each pair to a direction-based point comparer.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders the points where a line meets a frame's outline curves along a direction.
    /// </summary>
    public class TupleXYZCurveAndSegmentInfoByDirectionComparer : IComparer<Tuple<XYZ, CurveAndSegmentInfo>>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        public TupleXYZCurveAndSegmentInfoByDirectionComparer(XYZ direction, Document doc)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, CurveAndSegmentInfo> x, Tuple<XYZ, CurveAndSegmentInfo> y)
        {
            // Only Item1 is compared, so pairs at the same point rank by the point comparer alone,
            // whatever curve info they carry.
            return _pointComparer.Compare(x.Item1, y.Item1);
        }
    }
}
