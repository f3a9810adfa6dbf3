using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using EltaTo.WorkshopDrawings.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public static partial class BlockingUpdater
    {
        /// <summary>
        /// One row of noggings of an array: the row's line runs through the start point (half a
        /// nogging back from it when the last row is laid from the far end) in the noggings'
        /// direction, and a nogging is laid in each bay between two members the line crosses,
        /// inside the frame, clear of the openings and no shorter than the minimum length. With
        /// noggings for the first and last bay only (or all but those) the others are left out.
        /// A row that takes a nogging counts as the next row. Gives the count of noggings laid so
        /// far.
        /// </summary>
        public static int TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon, double spacing, Document doc, NoggingInfo noggingInfo,
            XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            CalculatedOuterProfile calculated, List<HorizontalFrameSegment> allSegments, double noggingHeight, ArrayNoggingsLimits arrayLimits,
            Plane tspPlane, XYZ start, int numberOfNoggings, TotalFrame frame, double minLengthOfNogging, FrameAsCurveModel blockingProfile,
            CalculatedOuterProfile calculatedForCrossTopBottomToStudCheck, bool addRow, bool changeDirection, XYZ frameBottomToTopDirection,
            ref int rowNumber, bool layFromFarEnd, TwoBoundingPlanes boundingPlanes)
        {
            if (!addRow || calculated == null || start == null || neededCurveDirection == null)
            {
                return numberOfNoggings;
            }

            XYZ center = layFromFarEnd && arrayLimits?.ArrayDirection != null ? start - arrayLimits.ArrayDirection * (noggingHeight / 2) : start;
            var bays = GetBays(datumPlane, framePolygon, neededCurveDirection, openingBoxes, calculated, center, minLengthOfNogging);
            if (noggingInfo?.ForFirstAndLast == true)
            {
                bays = bays.Where((x, i) => i == 0 || i == bays.Count - 1).ToList();
            }
            else if (noggingInfo?.ExceptFirstAndLast == true)
            {
                bays = bays.Where((x, i) => i != 0 && i != bays.Count - 1).ToList();
            }

            if (!bays.Any())
            {
                return numberOfNoggings;
            }

            rowNumber++;
            foreach (Line bay in bays)
            {
                allSegments.Add(new HorizontalFrameSegment(bay, numberOfNoggings++) { RowNumber = rowNumber, spacing = spacing });
            }

            return numberOfNoggings;
        }

        /// <summary>
        /// The nogging of one member's bay (a stud split by noggings, a curve given): the bay, of
        /// the row through the seed point, that holds the seed point (beside the member's middle).
        /// </summary>
        public static void TryAddNogging(FrameDatumPlane datumPlane, FramePolygon framePolygon, double spacing, Document doc, NoggingInfo noggingInfo,
            XYZ neededCurveDirection, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            CalculatedOuterProfile calculated, List<HorizontalFrameSegment> allSegments, double noggingHeight, XYZ direction,
            Plane tspPlane, XYZ seed, ref int number, TotalFrame frame, double minLengthOfNogging, FrameAsCurveModel blockingProfile,
            CalculatedOuterProfile calculatedForCrossTopBottomToStudCheck, Curve memberCurve, XYZ memberMiddle, bool anyDirection, bool onlyForFirstLast,
            XYZ frameBottomToTopDirection, ref int rowNumber, TwoBoundingPlanes boundingPlanes = null, bool fromCurve = false)
        {
            if (calculated == null || seed == null || neededCurveDirection == null)
            {
                return;
            }

            XYZ along = neededCurveDirection.Normalize();
            double position = seed.DotProduct(along);
            Line bay = GetBays(datumPlane, framePolygon, neededCurveDirection, openingBoxes, calculated, seed, minLengthOfNogging)
                .FirstOrDefault(x => x.GetEndPoint(0).DotProduct(along) <= position + 1e-6 && x.GetEndPoint(1).DotProduct(along) >= position - 1e-6);
            if (bay == null)
            {
                return;
            }

            rowNumber++;
            allSegments.Add(new HorizontalFrameSegment(bay, number++) { RowNumber = rowNumber, spacing = spacing });
        }

        /// <summary>
        /// The bays of the row through the point: the pieces of the row's line between two
        /// neighbouring members it crosses (in order along the direction), whose middle lies in the
        /// frame, that cross no opening and are at least the minimum length.
        /// </summary>
        private static List<Line> GetBays(FrameDatumPlane datumPlane, FramePolygon framePolygon, XYZ direction, List<OrientedXYZBox> openingBoxes,
            CalculatedOuterProfile calculated, XYZ point, double minLength)
        {
            var result = new List<Line>();
            Line row = LineUtils.NewLineUnbound(point, direction);
            var crossings = calculated.GetIntersections(row, true, direction, datumPlane)
                .Where(x => x?.Intersection != null)
                .Select(x => x.Intersection)
                .ToList();
            for (int i = 0; i + 1 < crossings.Count; i++)
            {
                XYZ from = crossings[i];
                XYZ to = crossings[i + 1];
                double length = (to - from).DotProduct(direction.Normalize());
                if (length < minLength || length < 1e-6)
                {
                    continue;
                }

                Line bay = Line.CreateBound(from, to);
                XYZ middle = (from + to) / 2;
                if (framePolygon != null && !framePolygon.IsPointInFrame(middle))
                {
                    continue;
                }

                if (openingBoxes != null && openingBoxes.Any(x => x != null && x.IsIntersecting(bay, false)))
                {
                    continue;
                }

                result.Add(bay);
            }

            return result;
        }
    }
}
