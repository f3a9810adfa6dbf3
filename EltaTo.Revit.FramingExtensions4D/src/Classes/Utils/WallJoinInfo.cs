using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.BID.WallJoins.Enums;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How one end of a wall meets a neighbouring wall: the two walls and their ends at the join,
    /// how they touch, the kind of join and the part each wall takes in it.
    /// </summary>
    public partial class WallJoinInfo
    {
        public WallJoinInfo(Wall wall0, Wall wall1, WallConnectionType connectionType, WallJoinType wallJoinType,
            WallJoinType wall0JoinType, WallJoinType wall1JoinType, int wall0End, int wall1End)
        {
            Wall0 = wall0;
            Wall1 = wall1;
            ConnectionType = connectionType;
            WallJoinType = wallJoinType;
            Wall0JoinType = wall0JoinType;
            Wall1JoinType = wall1JoinType;
            Wall0End = wall0End;
            Wall1End = wall1End;
        }

        /// <summary>
        /// The wall whose end is joined.
        /// </summary>
        public Wall Wall0 { get; }

        /// <summary>
        /// The neighbouring wall; null when the end joins nothing.
        /// </summary>
        public Wall Wall1 { get; }

        public WallConnectionType ConnectionType { get; }

        public WallJoinType WallJoinType { get; }

        public WallJoinType Wall0JoinType { get; }

        public WallJoinType Wall1JoinType { get; }

        public int Wall0End { get; }

        public int Wall1End { get; }

        /// <summary>
        /// The angle, in radians from 0 to 2π, turned counterclockwise in plan from the first
        /// wall to the second, each taken from the join along its own location line.
        /// </summary>
        public double AngleBetweenWalls
        {
            get
            {
                XYZ direction0 = GetDirectionFromEnd(Wall0, Wall0End);
                XYZ direction1 = GetDirectionFromEnd(Wall1, Wall1End);
                if (direction0 == null || direction1 == null)
                {
                    return 0;
                }

                double angle = Math.Atan2(direction1.Y, direction1.X) - Math.Atan2(direction0.Y, direction0.X);
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }
        }

        /// <summary>
        /// True when the join's walls run on in one line (or fold back on it): such an end is not
        /// a corner. An end that joins no wall counts as one too.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(WallJoinInfo joinInfo)
        {
            return joinInfo?.Wall1 == null ||
                   IsZeroOr180DegreeConnection(joinInfo.Wall0, joinInfo.Wall1, joinInfo.Wall0End, joinInfo.Wall1End);
        }

        /// <summary>
        /// True when the two walls' lines at the ends given are parallel in plan.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(Wall wall0, Wall wall1, int wall0End, int wall1End)
        {
            XYZ direction0 = GetDirectionFromEnd(wall0, wall0End);
            XYZ direction1 = GetDirectionFromEnd(wall1, wall1End);
            if (direction0 == null || direction1 == null)
            {
                return false;
            }

            return Math.Abs(direction0.X * direction1.Y - direction0.Y * direction1.X) < 1e-6;
        }

        /// <summary>
        /// The level direction of the wall's location line at the end given, pointing into the
        /// wall; null for a wall without a line or an end other than 0 and 1.
        /// </summary>
        private static XYZ GetDirectionFromEnd(Wall wall, int end)
        {
            if (!((wall?.Location as LocationCurve)?.Curve is Curve curve) || (end != 0 && end != 1))
            {
                return null;
            }

            XYZ tangent = curve.ComputeDerivatives(end, true).BasisX;
            XYZ direction = new XYZ(tangent.X, tangent.Y, 0);
            if (direction.IsZeroLength())
            {
                return null;
            }

            direction = direction.Normalize();
            return end == 0 ? direction : direction.Negate();
        }

        /// <summary>
        /// Where a wall end meets the exterior of the walls it is connected to.
        /// </summary>
        public class TouchingWallsConnectionInfo
        {
            /// <summary>
            /// How far the exterior of the connecting walls lies beyond the end.
            /// </summary>
            public double DistanceToConnectingWallExterior { get; set; }
        }
    }
}
