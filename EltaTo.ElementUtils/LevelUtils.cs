using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class LevelUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The level at the elevation. With exactElevation only a level at that very elevation
        /// counts. Otherwise, with levelBelow, the highest level at or under the elevation (the lowest
        /// level when all are above it); without it, the level nearest to the elevation. Null when the
        /// document has no level that fits.
        /// </summary>
        public static Level GetLevelByElevation(double elevation, bool exactElevation, Document document, bool levelBelow)
        {
            var levels = document.GetAllLevels().OrderBy(level => level.ProjectElevation).ToList();
            if (levels.Count == 0)
            {
                return null;
            }
            if (exactElevation)
            {
                return levels.FirstOrDefault(level => Math.Abs(level.ProjectElevation - elevation) < Tolerance);
            }
            if (levelBelow)
            {
                return levels.LastOrDefault(level => level.ProjectElevation <= elevation + Tolerance) ?? levels[0];
            }
            return levels.OrderBy(level => Math.Abs(level.ProjectElevation - elevation)).First();
        }

        /// <summary>
        /// The element's level; null when it has none.
        /// </summary>
        public static Level GetLevel(Element element)
        {
            return element.GetLevel(false);
        }
    }
}
