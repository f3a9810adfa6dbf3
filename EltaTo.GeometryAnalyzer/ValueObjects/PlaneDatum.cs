using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A sloped plane that members are laid on: the plane, its frame vectors and its slope (the
    /// angle between its bottom-to-top direction and the level).
    /// </summary>
    public class PlaneDatum
    {
        public Plane P { get; set; }
        public FrameVectorBase FV { get; set; }
        public double SlopeAngle { get; set; }
    }
}
