using System;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Fits the ends of a vertical member's line that is to be pushed sideways (across the
    /// frame) to the plates it joins: a plate tilted by a roof slope, or one kept upright in a
    /// sloped frame, meets the member higher or lower beside its axis.
    /// </summary>
    public class RotateBySlopeAndPushToSideReCalculator
    {
        private readonly WallFramingManager _frameManager;

        public RotateBySlopeAndPushToSideReCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The line, not yet pushed, with its top end moved along the frame's bottom-to-top
        /// direction by what the push costs on the top plate's face, and its bottom end by what
        /// it costs on the bottom plate's face; the line as it is when nothing moves.
        /// </summary>
        public Line ReCalculate(Curve line, XYZ pushToSide, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            if (line == null)
            {
                return null;
            }

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            TotalFrame frame = _frameManager?.Frame;
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || pushToSide == null || pushToSide.IsZeroLength())
            {
                return line as Line ?? LineUtils.NewLineBound(start, end);
            }

            double side = pushToSide.DotProduct(fv.Normal);
            double topShift = joinsToTopSegment == null ? 0 : side * GetRise(joinsToTopSegment, frame.IsTopRotateBySlope(joinsToTopSegment), fv);
            double bottomShift = joinsToBottomSegment == null ? 0 : side * GetRise(joinsToBottomSegment, frame.IsBottomRotateBySlope(joinsToBottomSegment), fv);

            bool startIsTop = start.DotProduct(fv.BottomToTop) > end.DotProduct(fv.BottomToTop);
            start += fv.BottomToTop * (startIsTop ? topShift : bottomShift);
            end += fv.BottomToTop * (startIsTop ? bottomShift : topShift);
            return LineUtils.NewLineBound(start, end);
        }

        /// <summary>
        /// How far the plate's face rises along the frame's bottom-to-top direction for a unit
        /// step along the frame's normal. The face holds the plate's length and its depth axis:
        /// the normal turned about the plate by the roof slope, world up for a plate not rotated
        /// by the slope, else the normal itself (a face that does not rise).
        /// </summary>
        private static double GetRise(ProfileSegment plate, bool rotateBySlope, FrameVectors fv)
        {
            XYZ depthAxis;
            if (Math.Abs(plate.RoofSlope) > 1e-9)
            {
                depthAxis = Transform.CreateRotation(fv.LeftToRight, plate.RoofSlope).OfVector(fv.Normal);
            }
            else if (!rotateBySlope)
            {
                depthAxis = XYZ.BasisZ;
            }
            else
            {
                return 0;
            }

            double alongNormal = depthAxis.DotProduct(fv.Normal);
            if (Math.Abs(alongNormal) < 1e-9)
            {
                return 0;
            }

            return depthAxis.DotProduct(fv.BottomToTop) / alongNormal;
        }
    }
}
