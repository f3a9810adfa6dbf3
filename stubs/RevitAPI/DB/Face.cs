// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Face, a bounded face of a solid.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; set; }

        public double Area { get; set; }

        /// <summary>The face's boundary loops, the outer loop first.</summary>
        public EdgeArrayArray EdgeLoops { get; set; } = new EdgeArrayArray();

        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

        public abstract XYZ ComputeNormal(UV point);

        /// <summary>The nearest point of the face to point; null when it does not lie over the face.</summary>
        public abstract IntersectionResult Project(XYZ point);

        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);
    }
}
