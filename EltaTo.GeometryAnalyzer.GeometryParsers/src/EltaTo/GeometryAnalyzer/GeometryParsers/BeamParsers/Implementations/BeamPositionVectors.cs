using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The outward directions of a beam's four long sides: the side it lies on (table), the one
    /// facing up from it (top), the side against the fence and the side opposite the fence.
    /// </summary>
    public class BeamPositionVectors
    {
        public XYZ TableSide { get; set; }

        public XYZ TopSide { get; set; }

        public XYZ FenceSide { get; set; }

        public XYZ FenceSideOp { get; set; }
    }
}
