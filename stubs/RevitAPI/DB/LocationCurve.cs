// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LocationCurve, the placement of an element along a curve.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        private readonly Dictionary<int, ElementArray> _joined = new Dictionary<int, ElementArray>();

        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }

        public ElementArray get_ElementsAtJoin(int end) => _joined.TryGetValue(end, out ElementArray elements) ? elements : (_joined[end] = new ElementArray());

        public override bool Move(XYZ translation)
        {
            Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation));
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            return true;
        }
    }
}
