using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Where a wall's core starts and ends once its joins with the walls at its ends are taken
    /// into account: the join found at each end, the core-to-core point there (the wall's own end
    /// where nothing joins it) and the distance from that point to the joined wall's exterior.
    /// With applyOffsets the points are moved in by the frame's left and right offsets.
    /// </summary>
    public class CoreConnectionInfo
    {
        private const double PerpendicularTolerance = 1e-3;

        public CoreConnectionInfo(Wall wall, HostObjectProfileInLayer wallsProfile, TotalFrame frame, double verticalStudB,
            double offset, bool validForLenghtenAnalyticalLines, bool applyOffsets)
        {
            Line wallLine = (wall.Location as LocationCurve)?.Curve as Line
                            ?? throw new ArgumentException("The wall is not placed by a line.", nameof(wall));

            CoreStartInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(wall.Document, wall, wallsProfile, 0, verticalStudB);
            CoreEndInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(wall.Document, wall, wallsProfile, 1, verticalStudB);

            CoreStart = GetCorePoint(CoreStartInfo, wallLine, wallsProfile, 0, offset, verticalStudB, validForLenghtenAnalyticalLines, out var startDistance);
            CoreEnd = GetCorePoint(CoreEndInfo, wallLine, wallsProfile, 1, offset, verticalStudB, validForLenghtenAnalyticalLines, out var endDistance);
            CoreStartDistanceToConnectingWallsExterior = startDistance;
            CoreEndDistanceToConnectingWallsExterior = endDistance;

            if (applyOffsets && frame?.CommonWallFrameInfo != null)
            {
                XYZ startToEnd = (CoreEnd - CoreStart).Normalize();
                CoreStart += startToEnd * frame.CommonWallFrameInfo.LeftOffset;
                CoreEnd -= startToEnd * frame.CommonWallFrameInfo.RightOffset;
            }
        }

        public WallJoinInfo CoreStartInfo { get; }

        public WallJoinInfo CoreEndInfo { get; }

        public XYZ CoreStart { get; }

        public XYZ CoreEnd { get; }

        public WallJoinInfo.TouchingWallsConnectionInfo CoreStartDistanceToConnectingWallsExterior { get; }

        public WallJoinInfo.TouchingWallsConnectionInfo CoreEndDistanceToConnectingWallsExterior { get; }

        private static XYZ GetCorePoint(WallJoinInfo joinInfo, Line wallLine, HostObjectProfileInLayer wallsProfile, int end,
            double offset, double verticalStudB, bool validForLenghtenAnalyticalLines,
            out WallJoinInfo.TouchingWallsConnectionInfo distanceToConnectingWallsExterior)
        {
            XYZ point = WallCoreConnectionUtilities.GetWallJoinCoreToCorePoint(joinInfo, wallsProfile, Is90DegreeConnection(joinInfo, wallLine), end,
                out distanceToConnectingWallsExterior, out _, out _, offset, verticalStudB, validForLenghtenAnalyticalLines);
            return point ?? wallLine.GetEndPoint(end);
        }

        /// <summary>
        /// The joined wall runs square to this one.
        /// </summary>
        private static bool Is90DegreeConnection(WallJoinInfo joinInfo, Line wallLine)
        {
            Line joinedLine = (joinInfo?.Wall1?.Location as LocationCurve)?.Curve as Line;
            return joinedLine != null && Math.Abs(joinedLine.Direction.DotProduct(wallLine.Direction)) < PerpendicularTolerance;
        }
    }
}
