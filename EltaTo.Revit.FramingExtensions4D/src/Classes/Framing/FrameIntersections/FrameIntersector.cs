/*
 * Connects horizontal framing members to the vertical members they meet. Each horizontal and
 * vertical pair whose stud types qualify is checked: the horizontal segment's endpoints are tested
 * against the vertical segment line. Any endpoint that lies on that line gets its start or end
 * data set against the vertical beam through BeamCreator. For top and bottom plate and ridge
 * combinations, the pair is skipped when another segment of the same stud type also passes through
 * the tested endpoint.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;

public class FrameIntersector
{
    private readonly TotalFrame _totalWallFrame;
    private readonly Document _doc;
    
    public FrameIntersector(
        TotalFrame totalWallFrame,
        Document doc)
    {
        _totalWallFrame = totalWallFrame;
        _doc = doc;
    }

    /// <summary>
    /// Pairs every horizontal with every vertical, so the work grows with the product of the two
    /// counts. An exception from any pair ends the whole pass and is not rethrown.
    /// </summary>
    public void RecalculateStartEndData(bool headerOrSillExtended)
    {
        try
        {
            var vertical = _totalWallFrame.GetVerticalLinesAndBeams(_doc);
            var allHorizontal = _totalWallFrame.GetHorizontalLinesAndBeams(_doc, false);

            foreach (var hor in allHorizontal)
            {
                foreach (var ver in vertical)
                {
                    RecalculateStartEndData(ver, hor, allHorizontal);
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    private static void RecalculateStartEndData(
        LineBeamAndSegmentUID ver,
        LineBeamAndSegmentUID hor,
        List<LineBeamAndSegmentUID> horizontal)
    {
        // Only pairs that pass at least one of the three stud type checks are considered, and all
        // other pairs are left unchanged.
        if (StudTypeUtilities.IsStudTypeValidForRotateElementsLikeKings(ver.TypeOfStud)
            || StudTypeUtilities.IsStudTypeValidForTopBottomPlateAndOpeningRecalculation(hor.TypeOfStud, ver.TypeOfStud)
            || StudTypeUtilities.IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(hor.TypeOfStud, ver.TypeOfStud))
        {
            var start = hor.SegmentLine.GetEndPoint(0);
            var end = hor.SegmentLine.GetEndPoint(1);
            var startIsPointOnRafter = ver.SegmentLine.IsPointOnCurve(start);
            var endIsPointOnRafter = ver.SegmentLine.IsPointOnCurve(end);
            
            var isReconnect = false;
            // For these cases the connection is skipped when another horizontal of the same stud
            // type, excluding this beam by id, also passes through the tested endpoint.
            if (StudTypeUtilities.IsStudTypeValidForRidgeAndTopBottomPlateRecalculation(hor.TypeOfStud, ver.TypeOfStud)
                || StudTypeUtilities.IsTopBottomPlate(hor.TypeOfStud))
            {
                var horizontalList = horizontal
                    .Where(plate =>
                    {
                        return plate.TypeOfStud == hor.TypeOfStud
                               && plate.SegmentBeam.Id != hor.SegmentBeam.Id;
                    });

                var startVal = false;
                // The start point is tested when it lies on the vertical line. Otherwise the end
                // point is tested, even if the end is not on the vertical line either. These flags
                // are read before the lengthening below.
                if (startIsPointOnRafter)
                {
                    startVal = horizontalList
                        .Any(plate => plate.SegmentLine.IsPointOnCurve(start));
                }
                else
                {
                    startVal = horizontalList
                        .Any(plate => plate.SegmentLine.IsPointOnCurve(end));
                }
                
                isReconnect = startVal;
            }

            if (StudTypeUtilities.IsStudTypeValidForTopBottomPlateAndOpeningRecalculation(hor.TypeOfStud,
                    ver.TypeOfStud))
            {
                // When neither endpoint touches the vertical line, the line is extended by 10.0 at
                // both ends and tested again, so a horizontal that stops just short of the
                // vertical can still be joined.
                if(startIsPointOnRafter == false && endIsPointOnRafter == false) 
                {
                    var lengthenSidesVerticalLine = ver.SegmentLine.LengthenLine(10.0, 10.0);
                    startIsPointOnRafter = lengthenSidesVerticalLine.IsPointOnCurve(start);
                    endIsPointOnRafter = lengthenSidesVerticalLine.IsPointOnCurve(end);
                }
            }

            // Both the start and the end data are set against the same vertical beam when both
            // endpoints lie on its line.
            if (isReconnect == false)
            {
                if (startIsPointOnRafter)
                {
                    BeamCreator.SetStartData(hor.SegmentBeam, ver.SegmentBeam,
                        true, false, false, false, false, true);
                }

                if (endIsPointOnRafter)
                {
                    BeamCreator.SetEndData(hor.SegmentBeam, ver.SegmentBeam,
                        true, false, false, false, false);
                }
            }
        }
    }
}
