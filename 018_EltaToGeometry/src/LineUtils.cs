using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class LineUtils
    {
        /// <summary>
        /// Bound line from start to end; null when the points are missing or too close.
        /// </summary>
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            try
            {
                if (start != null && end != null && !start.IsAlmostEqualTo(end))
                    return Line.CreateBound(start, end);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same start and same end point (almost equal); two missing lines are equal.
        /// </summary>
        public static bool AreLinesEqual(Line a, Line b)
        {
            if (a == null || b == null)
                return a == null && b == null;

            return a.GetEndPoint(0).IsAlmostEqualTo(b.GetEndPoint(0)) && a.GetEndPoint(1).IsAlmostEqualTo(b.GetEndPoint(1));
        }

        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }
    }
}
