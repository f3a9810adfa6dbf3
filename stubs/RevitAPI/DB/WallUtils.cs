// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WallUtils, joins of walls at their ends.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        private static readonly HashSet<(ElementId, int)> Disallowed = new HashSet<(ElementId, int)>();

        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => !Disallowed.Contains((wall.Id, end));

        public static void AllowWallJoinAtEnd(Wall wall, int end) => Disallowed.Remove((wall.Id, end));

        public static void DisallowWallJoinAtEnd(Wall wall, int end) => Disallowed.Add((wall.Id, end));
    }
}
