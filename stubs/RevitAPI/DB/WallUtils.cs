// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WallUtils, joins of walls at their ends.
namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        /// <summary>Walls join at both ends unless the user disallowed it; the stand-in's walls always allow it.</summary>
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => true;
    }
}
