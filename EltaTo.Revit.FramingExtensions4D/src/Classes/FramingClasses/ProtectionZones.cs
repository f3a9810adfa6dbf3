/*
 * Keeps three sets of boxes: opening element boxes, optional per-element king and trimmer boxes,
 * and boxes of additional vertical blocks. It answers whether a member placed along a given line
 * would touch them. A member's width is modelled by testing the insert line together with copies
 * moved left and right along the left-to-right direction by the half-size from GetOffset.
 * SetOpeningElementBoxes must run before the separate-element queries, which need non-null lists.
 * Without SetVerticalBlockBoxes, the width check sees no vertical blocks.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses
{
    public class ProtectionZones
    {
        private List<OrientedBoundingBoxFromElements> _kingsAndTrimmersSeparately;
        private List<OrientedBoundingBoxFromElements> _kingsAndTrimmersSeparatelyForRidge;
        public List<OrientedXYZBox> OpeningElementBoxes = new List<OrientedXYZBox>();
        public List<OrientedBoundingBoxFromElements> VerticalBlockBoxes = new List<OrientedBoundingBoxFromElements>();

        /// <summary>
        /// Replaces all three sets at once. An omitted separate list becomes null, and the matching
        /// GetIntersectedSeparateOpeningElements method then throws from Any.
        /// </summary>
        internal void SetOpeningElementBoxes(List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> kingsAndTrimmersSeparately = null,List<OrientedBoundingBoxFromElements> kingsAndTrimmersSeparatelyForRidge=null)
        {
            _kingsAndTrimmersSeparately = kingsAndTrimmersSeparately;
            _kingsAndTrimmersSeparatelyForRidge = kingsAndTrimmersSeparatelyForRidge;
            OpeningElementBoxes = openingBoxes;
        }

        internal void SetVerticalBlockBoxes(TotalFrame frame,Document doc)
        {
            // Overwrites the list with the frame's boxes for StudType.AdditionalVerticalBlock
            // studs only.
            VerticalBlockBoxes = LimiitingFrameBoxesUtils.GetBoxes(frame, doc,new List<StudType>(){StudType.AdditionalVerticalBlock} );
        }
        
        internal bool IntersectsOpeningElements(Line insertLine,FamilySymbol fs,XYZ leftToRightDirection, out string intersectingOpeningUid,bool isRotatedElement = false)
        {
            return IntersectsOpeningOrItsFullWidthWihOpeningElements(insertLine, fs, leftToRightDirection,
                out intersectingOpeningUid,isRotatedElement);
        }

        internal List<OrientedBoundingBoxFromElements> GetIntersectedSeparateOpeningElements(Line insertLine,FamilySymbol fs,XYZ leftToRightDirection, bool isRotatedElement = false)
        {
            List < OrientedBoundingBoxFromElements > separateIntersectedBoxes = new List<OrientedBoundingBoxFromElements>();
           if (_kingsAndTrimmersSeparately.Any())
           {
              
              double offset = GetOffset(fs, isRotatedElement);
              Line lineRight= insertLine.MoveLine(leftToRightDirection * offset);
              Line lineLeft = insertLine.MoveLine(leftToRightDirection.Negate() * offset);

              // A box counts when it crosses the center line or either line shifted by the
              // half-size to each side.
              return _kingsAndTrimmersSeparately.FindAll(a=> a.IsIntersecting(insertLine) || a.IsIntersecting(lineRight) || a.IsIntersecting(lineLeft));
           }

           return separateIntersectedBoxes;

        }

        internal List<OrientedBoundingBoxFromElements> GetIntersectedSeparateOpeningElementsRidge(Line insertLine,FamilySymbol fs,FrameVectorBase fv, bool isRotatedElement,bool addZ)
        {
            List < OrientedBoundingBoxFromElements > separateIntersectedBoxes = new List<OrientedBoundingBoxFromElements>();
            if (_kingsAndTrimmersSeparatelyForRidge.Any())
            {

                double offset = GetOffset(fs, isRotatedElement);

                Line lineRight= insertLine.MoveLine(fv.LeftToRight * offset);
                Line lineLeft = insertLine.MoveLine(fv.LeftToRight.Negate() * offset);

                 separateIntersectedBoxes = _kingsAndTrimmersSeparatelyForRidge.FindAll(a=> a.IsIntersecting(insertLine,addZ) || a.IsIntersecting(lineRight,addZ) || a.IsIntersecting(lineLeft,addZ));

                 // The two connectors join the ends of the shifted lines. With lineLeft reversed,
                 // the four edges form a closed loop around the strip the member occupies.
                 Line endRight = LineUtils.NewLineBound(lineRight.GetEndPoint(1), lineLeft.GetEndPoint(1));
                 Line endLeft = LineUtils.NewLineBound(lineLeft.GetEndPoint(0), lineRight.GetEndPoint(0));

                 var box = new PolygonBoxXYZ(new[]{lineRight, endRight, lineLeft.CreateReversed(),endLeft}.ToList(),fv.LeftToRight,fv.BottomToTop);

                 // Catches king or trimmer boxes that lie wholly inside the strip and so cross
                 // none of the three lines, judged by the midpoint of each merged box.
                 var withinBoxes = _kingsAndTrimmersSeparatelyForRidge.FindAll(x=>box.IsPointInside(x.mergedBox.GetMidPoint()));

                 separateIntersectedBoxes.AddRange(withinBoxes);

                 // Distinct drops boxes found both by a line crossing and by the midpoint test.
                 separateIntersectedBoxes = separateIntersectedBoxes.Distinct().ToList();

            }

            return separateIntersectedBoxes;

        }

        internal bool IntersectsOpeningOrItsFullWidthWihOpeningElements(Line insertLine, FamilySymbol fs,
            XYZ leftToRightDirection, out string intersectingOpeningUid, bool isRotatedElement = false)
        {
            // Opening boxes are tried with the center line first, then the right and left shifted
            // lines. The first hit returns true, with intersectingOpeningUid set by that call.
            double offset = GetOffset(fs, isRotatedElement);
           
            //intersects opening itself
            if (OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertLine, OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }

            //move the insert line to the Right by offset in order to check whether instert line intersects the opening with its width
            Line lineRight = insertLine.MoveLine(leftToRightDirection * offset);
            if (OrientedXyzBoxUtils.IsLineIntersectingBoxes(lineRight, OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }

            // move the insert line to the left by offset in order to check whether instert line intersects the opening with its width
            Line lineLeft = insertLine.MoveLine(leftToRightDirection.Negate() * offset);
            if (OrientedXyzBoxUtils.IsLineIntersectingBoxes(lineLeft, OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }

            // Vertical blocks are tested with a denser set of lines. Starting from lineLeft,
            // quarter-offset steps give positions -1, -3/4, -1/2, -1/4, 0, +1/4, +1/2 and +1 times
            // the offset. With an offset of 0.2, that is -0.2, -0.15, -0.1, -0.05, 0, 0.05, 0.1
            // and 0.2.
            List<Line> lines = new List<Line>
            {
                insertLine, lineRight, lineLeft,
                lineLeft.MoveLine(leftToRightDirection * offset / 4),
                lineLeft.MoveLine(leftToRightDirection * offset / 4 * 2),
                lineLeft.MoveLine(leftToRightDirection * offset / 4 * 3),
                lineLeft.MoveLine(leftToRightDirection * offset / 4 * 5),
                lineLeft.MoveLine(leftToRightDirection * offset / 4 * 6),
            };

            // A null VerticalBlockBoxes makes the comparison with true fail, so the method returns
            // false rather than throwing.
            return VerticalBlockBoxes?.Any(box => lines.Any(l => box.IsIntersecting(l, true, true))) == true;
        }
        
        /// <summary>
        /// Half of GetH() for a rotated element and half of GetB() otherwise. This half-size is the
        /// distance of each shifted test line from the insert line.
        /// </summary>
        public static double GetOffset(FamilySymbol fs, bool isRotatedElement)
        {
            double offset;

            if (isRotatedElement)
            {
                offset = fs.GetH() / 2;
            }
            else
            {
                offset = fs.GetB() / 2;
            }

            return offset;
        }
    }
}
