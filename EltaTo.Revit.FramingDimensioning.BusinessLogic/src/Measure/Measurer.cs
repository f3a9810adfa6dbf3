using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Measures elements in one view: a curve driven element by the ends of its location curve, a
    /// point based one by its location point. The dimension line direction is the order direction
    /// turned in the view plane.
    /// </summary>
    public class Measurer : IMeasurer
    {
        private readonly View _view;

        public Measurer(View view)
        {
            _view = view;
        }

        /// <summary>
        /// Returns null for an element with neither a location curve nor a location point.
        /// </summary>
        public Measurement Measure(Element element, XYZ orderDirection)
        {
            var measurement = new Measurement(orderDirection, _view.ViewDirection.CrossProduct(orderDirection).Normalize());

            switch (element?.Location)
            {
                case LocationCurve locationCurve:
                    var curve = locationCurve.Curve;
                    measurement.Add(curve.GetEndPoint(0), curve.GetEndPointReference(0));
                    measurement.Add(curve.GetEndPoint(1), curve.GetEndPointReference(1));
                    return measurement;
                case LocationPoint locationPoint:
                    measurement.Add(locationPoint.Point, new Reference(element));
                    return measurement;
                default:
                    return null;
            }
        }
    }
}
