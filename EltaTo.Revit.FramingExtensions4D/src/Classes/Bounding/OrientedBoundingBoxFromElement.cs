using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// A box around one framing member, measured along the member: its width runs with the
    /// member's line, its top with the member's facing orientation and its facing across both.
    /// </summary>
    public class OrientedBoundingBoxFromElement : OrientedBoundingBoxFromElements
    {
        public OrientedBoundingBoxFromElement(FamilyInstance beam, bool useEndAlso)
            : base(GetLine(beam).Direction.CrossProduct(beam.FacingOrientation), GetLine(beam).Direction, beam.FacingOrientation, null)
        {
            Add(beam, useEndAlso);
            mergedBox = CalculateMergedBox(useEndAlso);
        }

        /// <summary>
        /// True when a member of the type, laid on the line with its faces toward the facing
        /// orientation given (across the box when none is given), would pass through the box:
        /// the line or either of its faces.
        /// </summary>
        public bool IsIntersecting(Line insertLine, FamilySymbol fs, XYZ desiredFacingOrientation)
        {
            if (insertLine == null)
            {
                return false;
            }

            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double faceOffset, out double cutOffset);
            XYZ facing = desiredFacingOrientation == null || desiredFacingOrientation.IsZeroLength()
                ? boxFacingDirection.CrossProduct(insertLine.Direction).Normalize()
                : desiredFacingOrientation.Normalize();
            return IsIntersecting(insertLine) ||
                   IsIntersecting(LineUtils.NewLineBound(insertLine.GetEndPoint(0) + facing * faceOffset, insertLine.GetEndPoint(1) + facing * faceOffset)) ||
                   IsIntersecting(LineUtils.NewLineBound(insertLine.GetEndPoint(0) - facing * cutOffset, insertLine.GetEndPoint(1) - facing * cutOffset));
        }

        private static Line GetLine(FamilyInstance beam)
        {
            return beam.GetLocationCurveLine();
        }
    }
}
