/*
 * Orders pairs of a point and a split by where the point lies along the given direction, using
 * only the point. Any exception during comparison, such as one from a null pair, makes the two
 * pairs compare as equal.
 */
using System;
using System.Collections.Generic;
using EltaTo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split;

public class TupleXYZComparer : IComparer<Tuple<XYZ, SegmentSplitInfo>>
{
    private XYZ_ByDirectionComparer _xyzComparer;

    public TupleXYZComparer(XYZ direction, Document doc)
    {
        _xyzComparer = new XYZ_ByDirectionComparer(direction);
    }

    public int Compare(Tuple<XYZ, SegmentSplitInfo> x, Tuple<XYZ, SegmentSplitInfo> y)
    {
        try
        {
            return _xyzComparer.Compare(x.Item1, y.Item1);
        }
        catch
        {
        }
        return 0;
    }
} 
