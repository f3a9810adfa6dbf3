using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders the points where a line meets the outline curves of a curved frame along the frame's
    /// arc: by where they fall on the arc, from the arc end that the direction starts from.
    /// </summary>
    public class TupleXYZCurveAndSegmentInfoByArcComparer : IComparer<Tuple<XYZ, CurveAndSegmentInfo>>
    {
        private const double Tolerance = 1.0e-9;

        private readonly Arc _arc;

        private readonly bool _reversed;

        public TupleXYZCurveAndSegmentInfoByArcComparer(Arc arc, XYZ direction, Document doc)
        {
            _arc = arc;
            XYZ chord = arc.GetEndPoint(1) - arc.GetEndPoint(0);
            _reversed = direction != null && chord.DotProduct(direction) < 0;
        }

        public int Compare(Tuple<XYZ, CurveAndSegmentInfo> x, Tuple<XYZ, CurveAndSegmentInfo> y)
        {
            double px = _arc.Project(x.Item1).Parameter;
            double py = _arc.Project(y.Item1).Parameter;
            if (Math.Abs(px - py) < Tolerance)
            {
                return 0;
            }

            return _reversed ? py.CompareTo(px) : px.CompareTo(py);
        }
    }
}
