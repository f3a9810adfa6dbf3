using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Writes the mitre cuts worked out on a frame's segments onto their members, as the members'
    /// start and end slope parameters.
    /// </summary>
    public static class MiterUtils
    {
        private const string StartSlopeParameter = "Start Slope";
        private const string EndSlopeParameter = "End Slope";
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Each top and bottom plate takes the cut of its segment's start where it starts level with
        /// the segment's start and the cut of the segment's end where it ends level with it; a plate
        /// split inside a segment keeps its ends at the split as they are.
        /// </summary>
        public static void MiterTopBottomBeams(TotalFrame frame, Document doc)
        {
            List<ProfileSegment> plates = frame.GetTopPlateSegments();
            plates.AddRange(frame.GetBottomPlateSegments(true));
            foreach (ProfileSegment segment in plates.Where(x => x?.ProfileCurve?.Curve != null))
            {
                XYZ start = segment.ProfileCurve.GetStartPoint();
                XYZ end = segment.ProfileCurve.GetEndPoint();
                XYZ direction = (end - start).Normalize();
                foreach (FamilyInstance beam in segment.GetAllBeams(doc))
                {
                    Curve location = (beam.Location as LocationCurve)?.Curve;
                    if (location == null)
                    {
                        continue;
                    }

                    if (IsAtEitherEnd(location, start, direction))
                    {
                        FramingParameterUtils.SetParameterValue(beam, StartSlopeParameter, segment.SlopeP0);
                    }

                    if (IsAtEitherEnd(location, end, direction))
                    {
                        FramingParameterUtils.SetParameterValue(beam, EndSlopeParameter, segment.SlopeP1);
                    }
                }
            }
        }

        /// <summary>
        /// Each nogging takes the cuts of its ends against the members it runs between.
        /// </summary>
        public static void MiterNoggingEnds(TotalFrame frame, Document doc)
        {
            foreach (HorizontalFrameSegment nogging in frame.GetAllNoggingSegments())
            {
                foreach (FamilyInstance beam in nogging.GetAllBeams(doc))
                {
                    FramingParameterUtils.SetParameterValue(beam, StartSlopeParameter, nogging.StartTAngle);
                    FramingParameterUtils.SetParameterValue(beam, EndSlopeParameter, nogging.EndTAngle);
                }
            }
        }

        /// <summary>
        /// True when one end of the member stands level with the point along the segment; the
        /// member may lie offset from the segment's line.
        /// </summary>
        private static bool IsAtEitherEnd(Curve curve, XYZ point, XYZ direction)
        {
            return System.Math.Abs((curve.GetEndPoint(0) - point).DotProduct(direction)) < Tolerance
                || System.Math.Abs((curve.GetEndPoint(1) - point).DotProduct(direction)) < Tolerance;
        }
    }
}
