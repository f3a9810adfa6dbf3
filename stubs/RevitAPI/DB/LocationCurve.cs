// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LocationCurve, the placement of an element along a curve.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        private readonly Dictionary<int, ElementArray> _joined = new Dictionary<int, ElementArray>();

        public LocationCurve(Curve curve)
        {
            _curve = curve?.Clone();
        }

        private Curve _curve;

        /// <summary>
        /// As in the host, the element keeps its own curve: a copy is taken when it is set and
        /// handed out when it is read, so changing a curve read (unbinding it, say) leaves the
        /// element where it is.
        /// </summary>
        public Curve Curve
        {
            get => _curve?.Clone();
            set
            {
                if (value != null && !value.IsBound)
                    throw new Exceptions.ArgumentException("The curve is unbound.");
                _curve = value?.Clone();
            }
        }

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
