using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Placing the members of a T join, where another wall meets the frame.
    /// </summary>
    public static class TJoinUpdater
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The directions the members of a T join are laid out in: zVector runs along the joined
        /// wall, away from the frame, and crossVector across it (zVector turned about the frame's
        /// bottom to top direction), both square to that direction.
        /// </summary>
        public static void GetPuschVectors(FramingHost frameHost, TotalFrame frame, XYZ wallCenter, Curve wallCenterJoined,
            out XYZ crossVector, out XYZ zVector)
        {
            XYZ up = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop ?? frameHost?.Fv?.BottomToTop ?? XYZ.BasisZ;
            up = up.Normalize();

            IntersectionResult projection = wallCenterJoined.Project(wallCenter);
            XYZ nearest = projection?.XYZPoint ?? wallCenterJoined.GetEndPoint(0);
            XYZ along = projection == null
                ? wallCenterJoined.GetEndPoint(1) - wallCenterJoined.GetEndPoint(0)
                : wallCenterJoined.ComputeDerivatives(projection.Parameter, false).BasisX;
            along = along - up * along.DotProduct(up);

            // The end of the joined wall farther from the frame gives the sense of the wall.
            XYZ start = wallCenterJoined.GetEndPoint(0);
            XYZ end = wallCenterJoined.GetEndPoint(1);
            XYZ farEnd = start.DistanceTo(wallCenter) > end.DistanceTo(wallCenter) ? start : end;
            if ((farEnd - nearest).DotProduct(along) < 0)
            {
                along = along.Negate();
            }

            zVector = along.GetLength() < Tolerance ? XYZ.Zero : along.Normalize();
            crossVector = zVector.CrossProduct(up);
            crossVector = crossVector.GetLength() < Tolerance ? XYZ.Zero : crossVector.Normalize();
        }
    }
}
