/*
 * Extension predicates that sort JoinItemRotatedPositionType values into overlapping groups: near
 * or opposite the connected wall, internal or external outside for drawing, allowed for joining to
 * the previous item, and external or internal in any form. The wall-relative values are folded
 * into the outside groups for drawing. The "anyway" groups omit them and take the center variants
 * instead.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public static class JoinItemRotatedPositionTypeUtils
    {
        public static bool IsPositionNearConnectedWall(this JoinItemRotatedPositionType position)
        {
            // Both automatic modes count as near the connected wall, as does
            // OutsideNearConnectedWall.
            return position == JoinItemRotatedPositionType.Automatic
                   || position == JoinItemRotatedPositionType.AutomaticDepthByJoining
                   || position == JoinItemRotatedPositionType.OutsideNearConnectedWall;
        }

        public static bool IsPositionOppositeSideOfConnectedWall(this JoinItemRotatedPositionType position)
        {
            return position == JoinItemRotatedPositionType.OppositeSideOfConnectedWall;
        }

        public static bool IsInternalOutsideForDrawReasons(this JoinItemRotatedPositionType position)
        {
            // For drawing, the near-wall position is treated like InternalOutside, just as the
            // next method treats the opposite-side position like ExternalOutside.
            return position == JoinItemRotatedPositionType.InternalOutside
                   || position == JoinItemRotatedPositionType.OutsideNearConnectedWall;
        }

        public static bool IsExternalOutsideForDrawReasons(this JoinItemRotatedPositionType position)
        {
            return position == JoinItemRotatedPositionType.ExternalOutside
                   || position == JoinItemRotatedPositionType.OppositeSideOfConnectedWall;
        }

        public static bool IsRotatedPositionAllowedForJoinToPrevious(this JoinItemRotatedPositionType position)
        {
            // The eight listed values return true. Any other value, such as CenterExternal or
            // CenterInternal, falls through to false.
            switch (position)
            {
                case JoinItemRotatedPositionType.External:
                case JoinItemRotatedPositionType.ExternalOutside:
                case JoinItemRotatedPositionType.Internal:
                case JoinItemRotatedPositionType.InternalOutside:
                case JoinItemRotatedPositionType.Automatic:
                case JoinItemRotatedPositionType.AutomaticDepthByJoining:
                case JoinItemRotatedPositionType.OppositeSideOfConnectedWall:
                case JoinItemRotatedPositionType.OutsideNearConnectedWall:
                    return true;
            }

            return false;
        }

        public static bool IsAnywayExternal(this JoinItemRotatedPositionType position)
        {
            // CenterExternal also counts. OppositeSideOfConnectedWall does not, although
            // IsExternalOutsideForDrawReasons groups it with ExternalOutside.
            switch (position)
            {
                case JoinItemRotatedPositionType.External:
                case JoinItemRotatedPositionType.ExternalOutside:
                    return true;
            }
            if (position == JoinItemRotatedPositionType.CenterExternal) return true;
            return false;
        }

        public static bool IsAnywayInternal(this JoinItemRotatedPositionType position)
        {
            // Mirrors IsAnywayExternal: CenterInternal counts, while OutsideNearConnectedWall does
            // not.
            switch (position)
            {
                case JoinItemRotatedPositionType.Internal:
                case JoinItemRotatedPositionType.InternalOutside:
                    return true;
            }
            if (position == JoinItemRotatedPositionType.CenterInternal) return true;
            return false;
        }
    }
}
