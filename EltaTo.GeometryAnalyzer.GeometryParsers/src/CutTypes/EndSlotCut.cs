/*
 * Extends the rectangular hole cut with slot bounding data, a distance from the cut position plane
 * and an orientation that starts as vertical. The CutInfo passes straight to the base constructor.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts;
using EltaTo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class EndSlotCut : RectHoleCut
    {
        public EndSlotCut(CutInfo cutInfo) : base(cutInfo)
        {
        }

        public SlotCutBoundingInfo SlotBoundig { get; set; }
        public double DistanceFromCutPositionPlane { get; set; }
        public VectorDirection Orientation { get; set; } = VectorDirection.Vertical;
    }
}
