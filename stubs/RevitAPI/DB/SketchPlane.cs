// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SketchPlane, a work plane.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        public SketchPlane(Document document)
            : base(document)
        {
        }

        private Plane _plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);

        public static SketchPlane Create(Document document, Plane plane) => new SketchPlane(document) { _plane = plane };

        /// <summary>
        /// An id that is not a level gives a plane at height 0 here; Revit throws.
        /// </summary>
        public static SketchPlane Create(Document document, ElementId levelId) =>
            new SketchPlane(document) { _plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, (document.GetElement(levelId) as Level)?.Elevation ?? 0)) };

        public Plane GetPlane() => _plane;
    }
}
