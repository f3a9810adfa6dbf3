/*
 * Computes the normals and parallel offset lines used to place framing relative to a beam's faces
 * and its location line. The face normal is the beam's facing orientation, and its negation gives
 * the opposite side. Offsets come from BeamCreator for the family symbol, with half of the value
 * from GetB used wherever that offset is zero. The line helpers shift a location line by these
 * offsets, or by fractions of the value from GetH along a direction perpendicular to both the
 * facing and the line.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamOpenClosedFaceUtils
    {
        public static XYZ GetBeamClosedFaceNormal(FamilyInstance beam)
        {
            return beam.GetFacingOrientation();
        }

        /// <summary>
        /// Only InsertLocation.ClosedFace returns the facing orientation itself; every other value
        /// returns the opposite vector.
        /// </summary>
        public static XYZ GetBeamNeededFaceNormal(FamilyInstance beam,InsertLocation side)
        {
            if(side == InsertLocation.ClosedFace)
            {
                return GetBeamClosedFaceNormal(beam);
            }
            return GetBeamClosedFaceNormal(beam).Negate();
        }
        /// <summary>
        /// Both GetFaseSideOffset overloads read the value from GetB on what they are given and
        /// pass it on as b, so the instance and symbol paths share one fallback rule.
        /// </summary>
        public static void GetFaseSideOffset(FamilyInstance beam, out double faceOffset, out double cutOffset)
        {
           
            var currentWidth = beam.GetB();
            GetFaceSideOffset(beam.Symbol, currentWidth, out faceOffset, out cutOffset);
           

        }
        public static void GetFaseSideOffset(FamilySymbol beam, out double faceOffset, out double cutOffset)
        {

            var currentWidth = beam.GetB();
            GetFaceSideOffset(beam, currentWidth, out faceOffset, out cutOffset);


        }
        public static void GetFaceSideOffset(FamilySymbol fs, double b, out double faceOffset, out double cutOffset)
        {


            faceOffset = BeamCreator.GetFaceOffset(fs);
            cutOffset = BeamCreator.GetCutOffset(fs);
            // A zero offset means none is stored, so half of b is used instead. For example, with
            // b = 0.5 and both stored offsets zero, both outputs become 0.25, which puts the lines
            // on either side of the centre line, equally spaced.
            if (DoubleUtilities.IsDoublesEqual(faceOffset, 0))
            {
                faceOffset = b / 2;
            }
            if (DoubleUtilities.IsDoublesEqual(cutOffset, 0))
            {
                cutOffset = b / 2;
            }

        }

        /// <summary>
        /// The facing line moves along facingOrientation by faceOffset, and the cut line moves the
        /// opposite way by cutOffset, so the two lines sit on either side of lc.
        /// </summary>
        public static void GetFacingAndCutOffsetLines(FamilySymbol fs, XYZ facingOrientation, Line lc, out Line facingLine, out Line cutOffsetLine)
        {

            GetFaseSideOffset(fs, out var faceOffset, out var cutOffset);
            facingLine = lc.MoveLine(facingOrientation * faceOffset);
            cutOffsetLine = lc.MoveLine(facingOrientation.Negate() * cutOffset);

        }

        public static void GetHandOrientationLines(FamilyInstance beam, Line lc, out Line facingLine, out Line cutOffsetLine)
        {
            var h = beam.GetH();

            // The cross product is perpendicular to both the facing and the line direction, so the
            // shifts below stay off the facing axis.
            var v = beam.FacingOrientation.CrossProduct(lc.Direction);

            facingLine = lc.MoveLine(v * h / 2);
            cutOffsetLine = lc.MoveLine(v.Negate() * h / 2);
        }

        public static List<Line> GetHandOrientationLines(FamilyInstance beam, Line lc)
        {
            var h = beam.GetH();

            var v = beam.FacingOrientation.CrossProduct(lc.Direction);

            var facingLine = lc.MoveLine(v * h / 2);
            var cutOffsetLine = lc.MoveLine(v.Negate() * h / 2);
            // Order is fixed: the first two entries match the out overload, then ±h/4, ±h/8 and
            // ±3h/8. With h = 8 the offsets are 4, -4, 2, -2, 1, -1, 3, -3.
            return new List<Line>() { facingLine, cutOffsetLine,
                                      lc.MoveLine(v * h / 4),
                                      lc.MoveLine(v.Negate() * h / 4),
                                      lc.MoveLine(v * h / 8),
                                      lc.MoveLine(v.Negate() * h / 8),
                                      lc.MoveLine(v * h / 8 * 3),
                                      lc.MoveLine(v.Negate() * h / 8 * 3)
            
            };
        }
    }
}
