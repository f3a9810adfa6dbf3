/*
 * Describes the space between two vertical bounding segments, where noggings are placed.
 * GetMinMaxOfContainer orders the start points of the two sides along a given direction and then
 * corrects them against two planes. CalculateNumberOfElements works out how many noggings fit a
 * span and rewrites the spacing so they fill it evenly.
 */
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Geometry;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class ContainerOfNoggings
    {
        public CurveAndVerticalSegment SideOneOfContainer;
        public CurveAndVerticalSegment SideTwoOfContainer;
        public ContainerOfNoggings()
        {
        }

        internal void GetMinMaxOfContainer(XYZ minToMaxDirection, Plane tspPlane, Plane tspPlane2, out XYZ minOfContainer, out XYZ maxOfContainer)
        {
            XYZ containerP1 = CurveUtils.GetEndPoint(SideOneOfContainer.C, 0);
            XYZ containerP2 = CurveUtils.GetEndPoint(SideTwoOfContainer.C, 0);
            // A positive dot product means side one's start lies before side two's along
            // minToMaxDirection, so it becomes the minimum; a zero or negative result makes side
            // two the minimum.
            if (VectorUtils.GetVector(containerP1, containerP2).DotProduct(minToMaxDirection) > 0)
            {
                minOfContainer = containerP1;
                maxOfContainer = containerP2;
            }
            else
            {
                minOfContainer = containerP2;
                maxOfContainer = containerP1;
            }
            DistanceToPlaneUtils.FixLowestHighest(minToMaxDirection, ref minOfContainer, ref maxOfContainer, tspPlane, tspPlane2);
        }

        /// <summary>
        /// With minSpacing zero, the array's own Number is returned and containersSpacing is left
        /// untouched; any exception is swallowed and the count reached so far is returned.
        /// </summary>
        public static int CalculateNumberOfElements(ArrayNoggings currentArray, ArrayNoggingsLimits containersLimits, ref double containersSpacing, double minSpacing)
        {
            int numberOfContainers = currentArray.Number;
            try
            {
                if (!DoubleUtilities.IsDoublesEqual(minSpacing, 0))
                {
                    double lenghOfCurve = containersLimits.StartPoint.DistanceTo(containersLimits.MaxPoint);
                    // Example: length 1000, offset 50, minSpacing 200 gives floor(900 / 200) = 4
                    // gaps; used length 4 * 200 + 100 = 900; the leftover 100 / 4 = 25 raises the
                    // spacing to 225; 4 gaps need 5 elements, which is returned.
                    numberOfContainers = (int)Math.Floor((lenghOfCurve - currentArray.Offset - currentArray.Offset) / minSpacing);

                    double noggingsLenght = numberOfContainers * minSpacing + currentArray.Offset + currentArray.Offset;
                    double lenghDifferenceToDecrease = (lenghOfCurve - noggingsLenght) / numberOfContainers;
                    containersSpacing = minSpacing + lenghDifferenceToDecrease;
                    numberOfContainers = numberOfContainers + 1;
                }
            }
            catch
            {
            }
            return numberOfContainers;
        }
    }
}
