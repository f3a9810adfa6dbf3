// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IntersectionResult, a point found by a projection or intersection.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult : APIObject
    {
        public XYZ XYZPoint { get; set; }

        public UV UVPoint { get; set; }

        public double Parameter { get; set; }

        public double Distance { get; set; }
    }
}
