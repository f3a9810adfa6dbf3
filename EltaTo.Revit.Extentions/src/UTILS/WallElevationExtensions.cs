using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.UTILS
{
    /// <summary>
    /// The heights a wall stands between.
    /// </summary>
    public static class WallElevationExtensions
    {
        /// <summary>
        /// The height of the wall's base: the lower end of its location curve, or, without a
        /// curve, its level's elevation with its base offset.
        /// </summary>
        public static double GetWallBottomZ(this Wall wall, Curve locationCurve)
        {
            if (locationCurve != null)
            {
                return Math.Min(locationCurve.GetEndPoint(0).Z, locationCurve.GetEndPoint(1).Z);
            }

            return ((wall.Document?.GetElement(wall.LevelId) as Level)?.Elevation ?? 0)
                + (wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0);
        }

        /// <summary>
        /// The height of the wall's top: its base (see GetWallBottomZ) raised by its height.
        /// </summary>
        public static double GetWallTopZ(this Wall wall, Curve locationCurve)
        {
            return wall.GetWallBottomZ(locationCurve) + (wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0);
        }
    }
}
