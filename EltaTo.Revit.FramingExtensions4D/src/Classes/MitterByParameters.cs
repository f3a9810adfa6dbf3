using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The mitre values that the plates' members take as parameters: the cut angle at each end of
    /// a profile segment (SlopeP0 at the start, SlopeP1 at the end, in radians from a square cut)
    /// and the flanges at the frame's ends.
    /// </summary>
    public static class MitterByParameters
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the pitch stands at a right angle: upward (+90 degrees) when asked for
        /// upward, downward (-90 degrees) otherwise.
        /// </summary>
        public static bool IsAngle90(double pitch, bool upward)
        {
            return Math.Abs(pitch - (upward ? Math.PI / 2 : -Math.PI / 2)) < Tolerance;
        }

        /// <summary>
        /// The cut at the start of a segment that ends on another segment (the plates of a
        /// triangle's corner): the angle from the segment's pitch to the other's.
        /// </summary>
        public static double GetStartSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segment, ProfileSegment other, XYZ bottomToTop)
        {
            return GetPitch(other, frame, rotateBySlope, bottomToTop) - GetPitch(segment, frame, rotateBySlope, bottomToTop);
        }

        /// <summary>
        /// The cut at the end of a segment that ends on another segment; the mirror of the start.
        /// </summary>
        public static double GetEndSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segment, ProfileSegment other, XYZ bottomToTop)
        {
            return GetPitch(segment, frame, rotateBySlope, bottomToTop) - GetPitch(other, frame, rotateBySlope, bottomToTop);
        }

        /// <summary>
        /// Walks the segments from the left end to the right end (the left group, then the right
        /// group from the center out). Where two meet, a mitred joint gives both ends half the
        /// change of pitch; an unmitred joint keeps square ends and gives the next segment's start
        /// the joint flange. Right-angled joints mark the segments' end kinds. The frame's two outer
        /// ends take the flanges of the end members.
        /// </summary>
        public static void FillMiterByParameterValues<T>(XYZ bottomToTop, bool cornerRidges, double jointFlange,
            Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback, TotalFrame frame, bool rotateBySlope,
            List<T> leftSegments, List<T> rightSegments, bool isBottomPlate, bool isMiterOn, bool applyMitterOffToWallTool)
            where T : ProfileSegment
        {
            List<T> segments = (leftSegments ?? new List<T>()).ToList();
            segments.AddRange(Enumerable.Reverse(rightSegments ?? new List<T>()));
            if (!segments.Any())
            {
                return;
            }

            ILeftRightSetter setter = LeftRightSetterFactory.Create(isBottomPlate, rotateBySlope, bottomToTop, isMiterOn, cornerRidges, applyMitterOffToWallTool);
            for (int i = 0; i < segments.Count - 1; i++)
            {
                T current = segments[i];
                T next = segments[i + 1];
                double currentPitch = GetPitch(current, frame, rotateBySlope, bottomToTop);
                double nextPitch = GetPitch(next, frame, rotateBySlope, bottomToTop);
                if (ProfileSegment.CurrentPitchIsPerpendicular(currentPitch))
                {
                    setter.CurrentIsPerpendicularSetNext(current, next);
                }

                if (ProfileSegment.CurrentPitchIsPerpendicular(nextPitch))
                {
                    setter.NextIsPerpendicularSetCurrent(current, next);
                }

                if (isMiterOn)
                {
                    current.SlopeP1 = (nextPitch - currentPitch) / 2;
                    next.SlopeP0 = (nextPitch - currentPitch) / 2;
                }
                else
                {
                    current.SlopeP1 = 0;
                    next.SlopeP0 = 0;
                    next.StartFlange = jointFlange;
                }
            }

            if (setMostLeftandRightFlangeCallback != null)
            {
                segments.First().StartFlange = setMostLeftandRightFlangeCallback(true, segments.First());
                segments.Last().EndFlange = setMostLeftandRightFlangeCallback(false, segments.Last());
            }
        }

        private static double GetPitch(ProfileSegment segment, TotalFrame frame, bool rotateBySlope, XYZ bottomToTop)
        {
            return segment.GetRealPitch(frame?.IsRotateBySlope(segment, rotateBySlope) ?? rotateBySlope, bottomToTop);
        }
    }
}
