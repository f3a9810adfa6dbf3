using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    /// <summary>
    /// The core of a wall that butts into a framed wall: its core line and core width, with the
    /// join it belongs to.
    /// </summary>
    public class TJoinCrossMember
    {
        private const double Tolerance = 1e-6;

        public TJoinCrossMember(double coreWidth, Curve coreLayerCurve, WallAndInteger info)
        {
            CoreWidth = coreWidth;
            CoreLayerCurve = coreLayerCurve;
            Info = info;
        }

        public double CoreWidth { get; }

        public Curve CoreLayerCurve { get; }

        public WallAndInteger Info { get; }

        /// <summary>
        /// Two walls cross the framed wall together when they butt into the same wall in line:
        /// their core lines are parallel and their cores overlap across.
        /// </summary>
        public bool IsIntersecting(TJoinCrossMember other)
        {
            if (other == null || Info.Wall1.Id != other.Info.Wall1.Id ||
                !(CoreLayerCurve is Line line) || !(other.CoreLayerCurve is Line otherLine))
            {
                return false;
            }

            if (line.Direction.CrossProduct(otherLine.Direction).GetLength() > Tolerance)
            {
                return false;
            }

            XYZ between = otherLine.GetEndPoint(0) - line.GetEndPoint(0);
            XYZ across = between - line.Direction * between.DotProduct(line.Direction);
            return across.GetLength() < (CoreWidth + other.CoreWidth) / 2 - Tolerance;
        }
    }
}
