/*
 * Orders beams by comparing the midpoints of their segment lines with a point comparer that is
 * built once for the given direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    /// <summary>
    /// Orders beams of a frame along a direction by the middle of their lines.
    /// </summary>
    public class LineBeamAndSegmentUIDByDirectionComparer : IComparer<LineBeamAndSegmentUID>
    {
        private readonly XYZ_ByDirectionComparer _comparer;

        public LineBeamAndSegmentUIDByDirectionComparer(XYZ direction)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(LineBeamAndSegmentUID x, LineBeamAndSegmentUID y)
        {
            return _comparer.Compare(GetMiddle(x), GetMiddle(y));
        }

        private static XYZ GetMiddle(LineBeamAndSegmentUID item)
        {
            var line = item?.SegmentLine;
            // A null item or a missing line counts as the origin instead of throwing. For example,
            // a line from (0,0,0) to (4,2,0) compares as the point (2,1,0).
            return line == null ? XYZ.Zero : (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2.0;
        }
    }
}
