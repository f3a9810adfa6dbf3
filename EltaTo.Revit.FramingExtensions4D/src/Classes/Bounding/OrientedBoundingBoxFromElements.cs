using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// A box around framing members, measured along three directions of a frame: its facing (the
    /// frame's normal), its width (start to end) and its top (bottom to top). A member spans its
    /// location line, widened by the offsets of its faces along its facing orientation; with
    /// useEndAlso its start and end extensions are added to its length.
    /// </summary>
    public class OrientedBoundingBoxFromElements
    {
        private const double Tolerance = 1e-6;

        public readonly XYZ boxFacingDirection;
        public readonly XYZ boxWidthDirection;
        public readonly XYZ boxTopDirection;

        /// <summary>
        /// The members of the box, each with whether its end extensions count.
        /// </summary>
        protected readonly List<KeyValuePair<FamilyInstance, bool>> members = new List<KeyValuePair<FamilyInstance, bool>>();

        public MergedBox mergedBox;

        public string Tag { get; set; }

        public OrientedBoundingBoxFromElements(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection, List<FamilyInstance> elements)
        {
            this.boxFacingDirection = boxFacingDirection.Normalize();
            this.boxWidthDirection = boxWidthDirection.Normalize();
            this.boxTopDirection = boxTopDirection.Normalize();
            if (elements != null)
            {
                foreach (FamilyInstance element in elements)
                {
                    Add(element, false);
                }

                mergedBox = CalculateMergedBox(false);
            }
        }

        /// <summary>
        /// Adds a member placed by a line; the merged box is left as it is until it is calculated.
        /// </summary>
        public void Add(FamilyInstance beam, bool useEndAlso)
        {
            if (beam?.GetLocationCurveLine() != null)
            {
                members.Add(new KeyValuePair<FamilyInstance, bool>(beam, useEndAlso));
            }
        }

        /// <summary>
        /// The box around all members; null when the box has none.
        /// </summary>
        public MergedBox CalculateMergedBox(bool useEndAlso)
        {
            List<XYZ> points = members.SelectMany(m => GetMemberPoints(m.Key, useEndAlso || m.Value)).ToList();
            if (!points.Any())
            {
                return null;
            }

            GetExtents(points, boxWidthDirection, out double minWidth, out double maxWidth);
            GetExtents(points, boxTopDirection, out double minTop, out double maxTop);
            GetExtents(points, boxFacingDirection, out double minFacing, out double maxFacing);
            double facing = (minFacing + maxFacing) / 2;

            return new MergedBox(
                ToPoint(minWidth, minTop, facing),
                ToPoint(minWidth, maxTop, facing),
                ToPoint(maxWidth, minTop, facing),
                ToPoint(maxWidth, maxTop, facing));
        }

        public bool IsIntersecting(Line line)
        {
            return IsIntersecting(line, false, false);
        }

        /// <summary>
        /// True when the line (a curve taken from end to end), seen across the frame, passes through
        /// the box. With addZ the line must also come within the box's depth along the facing
        /// direction; with includeEdges a line that only touches the box's border counts too.
        /// </summary>
        public bool IsIntersecting(Curve line, bool addZ, bool includeEdges = false)
        {
            if (line == null || mergedBox == null)
            {
                return false;
            }

            double tolerance = includeEdges ? Tolerance : -Tolerance;
            if (addZ)
            {
                List<XYZ> points = members.SelectMany(m => GetMemberPoints(m.Key, m.Value)).ToList();
                GetExtents(points, boxFacingDirection, out double minFacing, out double maxFacing);
                GetExtents(new List<XYZ> { line.GetEndPoint(0), line.GetEndPoint(1) }, boxFacingDirection, out double lineMin, out double lineMax);
                if (lineMax < minFacing - Math.Abs(tolerance) || lineMin > maxFacing + Math.Abs(tolerance))
                {
                    return false;
                }
            }

            GetBoxExtents(out double minWidth, out double maxWidth, out double minTop, out double maxTop);
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double startWidth = start.DotProduct(boxWidthDirection);
            double startTop = start.DotProduct(boxTopDirection);
            double dWidth = end.DotProduct(boxWidthDirection) - startWidth;
            double dTop = end.DotProduct(boxTopDirection) - startTop;

            // The segment's parameter range is clipped against the four sides; an empty range
            // means the segment misses the box.
            double enter = 0;
            double leave = 1;
            if (!Clip(-dWidth, startWidth - (minWidth - tolerance), ref enter, ref leave) ||
                !Clip(dWidth, (maxWidth + tolerance) - startWidth, ref enter, ref leave) ||
                !Clip(-dTop, startTop - (minTop - tolerance), ref enter, ref leave) ||
                !Clip(dTop, (maxTop + tolerance) - startTop, ref enter, ref leave))
            {
                return false;
            }

            return includeEdges ? enter <= leave : enter < leave;
        }

        /// <summary>
        /// True when the member's box overlaps this box. A member whose box only touches this one
        /// counts when includeIntersectionsOnEdge is set. isOnEdge tells that the member lies across
        /// the border of this box rather than inside it.
        /// </summary>
        public bool IsIntersecting(FamilyInstance beam, out bool isOnEdge, bool includeIntersectionsOnEdge, bool useEndAlso = true)
        {
            isOnEdge = false;
            List<XYZ> points = GetMemberPoints(beam, useEndAlso);
            if (mergedBox == null || !points.Any())
            {
                return false;
            }

            GetBoxExtents(out double minWidth, out double maxWidth, out double minTop, out double maxTop);
            GetExtents(points, boxWidthDirection, out double beamMinWidth, out double beamMaxWidth);
            GetExtents(points, boxTopDirection, out double beamMinTop, out double beamMaxTop);

            double overlapWidth = Math.Min(maxWidth, beamMaxWidth) - Math.Max(minWidth, beamMinWidth);
            double overlapTop = Math.Min(maxTop, beamMaxTop) - Math.Max(minTop, beamMinTop);
            if (overlapWidth < -Tolerance || overlapTop < -Tolerance)
            {
                return false;
            }

            bool touchesOnly = overlapWidth <= Tolerance || overlapTop <= Tolerance;
            if (touchesOnly && !includeIntersectionsOnEdge)
            {
                return false;
            }

            bool inside = beamMinWidth >= minWidth - Tolerance && beamMaxWidth <= maxWidth + Tolerance &&
                          beamMinTop >= minTop - Tolerance && beamMaxTop <= maxTop + Tolerance;
            isOnEdge = !inside;
            return true;
        }

        /// <summary>
        /// True when the line crosses one of the boxes and cannot be made clear of them. With the
        /// Move resolve type the line is moved across its own direction, by the least distance that
        /// takes it and its faces clear of all boxes; transform is that move, null when the line
        /// stays where it is.
        /// </summary>
        public static bool IsIntersectingAndCantFix<T>(bool isRotated180, ref Line line, List<T> boxes, FamilySymbol fs,
            ElementIntersectsBoundingBoxResolveType resolveType, out Transform transform) where T : OrientedBoundingBoxFromElements
        {
            transform = null;
            if (line == null || boxes == null || !boxes.Any())
            {
                return false;
            }

            BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out double faceOffset, out double cutOffset);
            if (isRotated180)
            {
                (faceOffset, cutOffset) = (cutOffset, faceOffset);
            }

            Line testedLine = line;
            List<T> crossed = boxes.FindAll(b => IsMemberCrossing(b, testedLine, faceOffset, cutOffset));
            if (!crossed.Any())
            {
                return false;
            }

            if (resolveType != ElementIntersectsBoundingBoxResolveType.Move)
            {
                return true;
            }

            XYZ across = crossed[0].boxFacingDirection.CrossProduct(line.Direction).Normalize();
            double lineAcross = line.GetEndPoint(0).DotProduct(across);
            var candidates = new List<double>();
            foreach (T box in crossed)
            {
                box.GetExtentsAlong(across, out double min, out double max);
                candidates.Add(max + cutOffset + Tolerance - lineAcross);
                candidates.Add(min - faceOffset - Tolerance - lineAcross);
            }

            foreach (double distance in candidates.OrderBy(Math.Abs))
            {
                Line moved = LineUtils.NewLineBound(line.GetEndPoint(0) + across * distance, line.GetEndPoint(1) + across * distance);
                if (!boxes.Any(b => IsMemberCrossing(b, moved, faceOffset, cutOffset)))
                {
                    line = moved;
                    transform = Transform.CreateTranslation(across * distance);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The line or one of its faces, moved by the face offsets across the line, crosses the box.
        /// </summary>
        private static bool IsMemberCrossing(OrientedBoundingBoxFromElements box, Line line, double faceOffset, double cutOffset)
        {
            XYZ across = box.boxFacingDirection.CrossProduct(line.Direction).Normalize();
            return box.IsIntersecting(line) ||
                   box.IsIntersecting(LineUtils.NewLineBound(line.GetEndPoint(0) + across * faceOffset, line.GetEndPoint(1) + across * faceOffset)) ||
                   box.IsIntersecting(LineUtils.NewLineBound(line.GetEndPoint(0) - across * cutOffset, line.GetEndPoint(1) - across * cutOffset));
        }

        private void GetExtentsAlong(XYZ direction, out double min, out double max)
        {
            GetExtents(new List<XYZ> { mergedBox.P1, mergedBox.P2, mergedBox.P3, mergedBox.P4 }, direction, out min, out max);
        }

        private void GetBoxExtents(out double minWidth, out double maxWidth, out double minTop, out double maxTop)
        {
            GetExtentsAlong(boxWidthDirection, out minWidth, out maxWidth);
            GetExtentsAlong(boxTopDirection, out minTop, out maxTop);
        }

        private XYZ ToPoint(double width, double top, double facing)
        {
            return boxWidthDirection * width + boxTopDirection * top + boxFacingDirection * facing;
        }

        /// <summary>
        /// The ends of the member's location line, lengthened by its extensions when useEndAlso is
        /// set, each moved to the member's two faces.
        /// </summary>
        private static List<XYZ> GetMemberPoints(FamilyInstance beam, bool useEndAlso)
        {
            Line line = beam?.GetLocationCurveLine();
            if (line == null)
            {
                return new List<XYZ>();
            }

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            if (useEndAlso)
            {
                start -= line.Direction * GetExtension(beam, BuiltInParameter.START_EXTENSION, BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION);
                end += line.Direction * GetExtension(beam, BuiltInParameter.END_EXTENSION, BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION);
            }

            BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double faceOffset, out double cutOffset);
            XYZ facing = beam.FacingOrientation.Normalize();
            return new List<XYZ>
            {
                start + facing * faceOffset,
                start - facing * cutOffset,
                end + facing * faceOffset,
                end - facing * cutOffset
            };
        }

        private static double GetExtension(FamilyInstance beam, BuiltInParameter columnExtension, BuiltInParameter beamExtension)
        {
            Parameter parameter = beam.get_Parameter(columnExtension) ?? beam.get_Parameter(beamExtension);
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        private static void GetExtents(List<XYZ> points, XYZ direction, out double min, out double max)
        {
            min = points.Min(p => p.DotProduct(direction));
            max = points.Max(p => p.DotProduct(direction));
        }

        private static bool Clip(double denominator, double numerator, ref double enter, ref double leave)
        {
            if (Math.Abs(denominator) < 1e-12)
            {
                return numerator >= 0;
            }

            double t = numerator / denominator;
            if (denominator < 0)
            {
                if (t > leave)
                {
                    return false;
                }

                enter = Math.Max(enter, t);
            }
            else
            {
                if (t < enter)
                {
                    return false;
                }

                leave = Math.Min(leave, t);
            }

            return true;
        }
    }
}
