using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The direction in which an element runs: a curve-based element along its curve, a family
    /// instance placed at a point along its hand orientation, or along its facing orientation
    /// when the hand points out of the view. A linked element's direction is carried into the
    /// current document by its link. An element with neither has no direction (null).
    /// </summary>
    public class ElementDirectionProvider
    {
        private const double ParallelTolerance = 1e-6;

        private readonly XYZ _viewDirection;

        public ElementDirectionProvider(XYZ viewDirection)
        {
            _viewDirection = viewDirection.Normalize();
        }

        public XYZ Provide(ElementOrLinkedElement element)
        {
            var direction = GetDirection(element.Instance);

            if (direction == null)
                return null;

            if (element.IsLinked())
                direction = element.LinkedInstance.Transform.OfVector(direction);

            return direction.Normalize();
        }

        private XYZ GetDirection(Element element)
        {
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                var curve = locationCurve.Curve;
                var chord = curve.GetEndPoint(1) - curve.GetEndPoint(0);

                return chord.GetLength() > ParallelTolerance ? chord : null;
            }

            if (element is FamilyInstance familyInstance)
            {
                var hand = familyInstance.HandOrientation;

                if (hand != null && !IsAlongView(hand))
                    return hand;

                return familyInstance.FacingOrientation;
            }

            return null;
        }

        private bool IsAlongView(XYZ direction)
        {
            var length = direction.GetLength();

            return length < ParallelTolerance
                   || 1 - System.Math.Abs(direction.DotProduct(_viewDirection)) / length < ParallelTolerance;
        }
    }
}
