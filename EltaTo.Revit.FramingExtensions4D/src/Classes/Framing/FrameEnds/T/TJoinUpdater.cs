using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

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

        /// <summary>
        /// The member stands at its point of the join (bottom) and runs the height of the T
        /// segment (to top), or along the given line; bottom and top come back as placed. It is
        /// left out, and its slot emptied, where its line in the frame's plane crosses an
        /// opening. A member turned by 90 degrees is turned about the join's X direction.
        /// </summary>
        public static void AddBeamMaybe(FramingHost frameHost, List<OrientedXYZBox> openingBoxes, Wall wall, Document doc,
            TotalFrame frame, FamilySymbol symbol, Level level, VerticalFrameSegment segment, int index, ref XYZ bottom, ref XYZ top,
            TJoinInfo tJoinInfo, double layerWidth, double wallGap, Line insertLine, XYZ bottomOnProfile, XYZ topOnProfile,
            XYZ xDirection, XYZ yDirection, CustomJoinItemAnalyzed item, XYZ zDirection)
        {
            XYZ height = segment.ProfileCurve.GetEndPoint() - segment.ProfileCurve.GetStartPoint();
            var line = insertLine ?? Line.CreateBound(bottom, top + height);
            var lineOnProfile = Line.CreateBound(bottomOnProfile ?? line.GetEndPoint(0), (topOnProfile ?? line.GetEndPoint(0)) + height);
            if (openingBoxes != null && lineOnProfile.IsLineIntersectingBoxes(openingBoxes, true))
            {
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]?.RemoveAll(doc);
                return;
            }

            bottom = line.GetEndPoint(0);
            top = line.GetEndPoint(1);
            var definition = item?.Item?.JoinItemDefinition;
            var beam = FrameEndsUpdater.PlaceInSlot(segment.ProfileCurve, index, frameHost, doc, symbol, level, frame, line, definition?.Rotate180 ?? false);
            if (beam != null && (definition?.Rotate90 ?? false))
            {
                BeamCreator.Set90DegreeRotationForBeam(beam, frame.GetCreateBeamData(), xDirection);
            }
        }
    }
}
