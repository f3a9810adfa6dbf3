using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Which walls may be joined to others at ends that do not touch (an L or a T found by
    /// distance rather than by the host's own wall joins): basic walls placed along a straight
    /// line only, since the join is measured along their core layer lines; curtain and stacked
    /// walls and curved walls never are.
    /// </summary>
    public static class DisconnectedEndsJoinRules
    {
        public static bool IsDisconnectedTJoinAllowed(this Wall wall)
        {
            return wall?.WallType?.Kind == WallKind.Basic && (wall.Location as LocationCurve)?.Curve is Line;
        }

        /// <summary>
        /// Both walls must be allowed a disconnected join and lie in the same model.
        /// </summary>
        public static bool IsDisconnectedLJoinAllowed(Wall wall0, Wall wall1)
        {
            return wall0.IsDisconnectedTJoinAllowed() && wall1.IsDisconnectedTJoinAllowed()
                && wall0.Document == wall1.Document;
        }
    }
}
