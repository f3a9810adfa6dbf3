using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
    /// <summary>
    /// Tells a frame host that is a curtain wall.
    /// </summary>
    public static class CurtainWallAnalyzer
    {
        public static bool IsCurtainWall(FramingHost frameHost)
        {
            return (frameHost?.ParentHost as Wall)?.WallType?.Kind == WallKind.Curtain;
        }
    }
}
