/*
 * Trims a plate segment's insert curve at its ends by the frame's side offsets and writes the
 * result back into the segment. ApplyFrameEndsOffset records the angle between the frame direction
 * and the curve, and finds which curve end belongs to the given side. It passes that side's
 * negated offset to LenthenCurve at that end and, with bothEnds, the other side's negated offset
 * at the opposite end. It then stores the curve and its new length in the segment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    public static class CommonPlateUtils
    {
        #region AdditionalPlateMethods

        public static void ApplyFrameEndsOffset(ProfileSegment segment, Curve insertCurve, FrameSide side, Plane plane, bool bothEnds, XYZ frameStartToEndDir, TotalFrame frame)
        {
            var segmentVector = VectorUtils.GetVectorOfCurve(insertCurve);
            int isEndLeftNum = 0;

            // StartEndAngle is set before anything that can fail, so it is kept even when the
            // trimming below throws.
            segment.StartEndAngle = frameStartToEndDir.GetMinAngle(segmentVector);
            bool isArc = insertCurve is Arc;

            try
            {
                var p3 = insertCurve.GetEndPoint(0);
                var p4 = insertCurve.GetEndPoint(1);
                ProfileSegmentUtils.GetCurvePointsOnPlane(out var pl0, plane, insertCurve, p3, isArc, p4, out var pl1);

                // isEndLeftNum 0 puts the given side's offset on curve end 0 and the other side's
                // on end 1, and 1 swaps them; if the projection or this test throws, the value
                // stays 0.
                if (ProfileSegmentUtils.GetEndPointToTrim(plane, insertCurve, p3, p4, pl0, pl1))
                {
                    isEndLeftNum = 0;
                }
                else
                {
                    isEndLeftNum = 1;
                }
            }
            catch
            {
            }

            try
            {
                if (side == FrameSide.Left)
                {
                    // The side offset is divided by the cosine of the segment pitch and negated:
                    // an offset of 0.1 at a pitch of 60 degrees (cos 0.5) becomes 0.2 and is
                    // passed as -0.2.
                    double offs = frame.GetSideOffset(side) / Math.Cos(segment.Pitch);

                    offs = -offs;

                    if (isEndLeftNum == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offs, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offs);
                    }

                    // With bothEnds the opposite end gets the right side's offset, scaled and
                    // negated the same way.
                    if (bothEnds)
                    {
                        offs = frame.GetSideOffset(FrameSide.Right) / Math.Cos(segment.Pitch);
                        offs = -offs;
                        if (isEndLeftNum == 0)
                        {
                            insertCurve = insertCurve.LenthenCurve(0, offs);
                        }
                        else
                        {
                            insertCurve = insertCurve.LenthenCurve(offs, 0);
                        }
                    }
                }

                // Mirrors the left branch with the two offsets swapped; a side that is neither
                // Left nor Right leaves the curve as it came in but still reaches the write-back
                // below.
                if (side == FrameSide.Right)
                {
                    double offs = frame.GetSideOffset(FrameSide.Right) / Math.Cos(segment.Pitch);

                    offs = -offs;

                    if (isEndLeftNum == 0)
                    {
                        insertCurve = insertCurve.LenthenCurve(offs, 0);
                    }
                    else
                    {
                        insertCurve = insertCurve.LenthenCurve(0, offs);
                    }

                    if (bothEnds)
                    {
                        offs = frame.GetSideOffset(FrameSide.Left) / Math.Cos(segment.Pitch);
                        offs = -offs;
                        if (isEndLeftNum == 0)
                        {                            
                            insertCurve = insertCurve.LenthenCurve(0, offs);
                        }
                        else
                        {                            
                            insertCurve = insertCurve.LenthenCurve(offs, 0);
                        }
                    }
                }
                // If any step above throws, the segment keeps its previous curve and length.
                segment.ProfileCurve.SetCurve(insertCurve);
                segment.Length = segment.ProfileCurve.GetLength();
            }
            catch
            {
            }
        }

        #endregion
    }
}
