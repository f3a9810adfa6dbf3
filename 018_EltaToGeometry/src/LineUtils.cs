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

        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }
    }
}
