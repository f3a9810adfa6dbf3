using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class PointLineExtensions
    {
        /// <summary>
        /// LineUtils.NewLineBound from the point to the end.
        /// </summary>
        public static Line NewLineBound(this XYZ start, XYZ end)
        {
            return LineUtils.NewLineBound(start, end);
        }
    }
}
