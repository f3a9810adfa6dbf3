using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager
{
    /// <summary>
    /// Places the dimension lines of one run in the view, using the configuration's base offsets.
    /// </summary>
    public class MeasurementManager
    {
        private readonly View _view;
        private readonly MeasureConfigurationSettings _settings;

        public MeasurementManager(View view, MeasureConfigurationSettings settings)
        {
            _view = view;
            _settings = settings;
        }

        /// <summary>
        /// Side of a vertical dimension line: the configured side, or for ByElement the side the
        /// line lies on now against the measured points (left of all, right of all, or between).
        /// </summary>
        public PositionType GetVerticalDimensionSide(HorizontalDirection direction, Measurement measurement)
        {
            switch (direction)
            {
                case HorizontalDirection.Left:
                    return PositionType.SideCenterLeft;
                case HorizontalDirection.Right:
                    return PositionType.SideCenterRight;
                default:
                    return GetSideByElement(measurement, _view.RightDirection, PositionType.SideCenterLeft, PositionType.SideCenterRight);
            }
        }

        /// <summary>
        /// Side of a horizontal dimension line: the configured side, or for ByElement the side the
        /// line lies on now against the measured points (below all, above all, or between).
        /// </summary>
        public PositionType GetHorizontalDimensionSide(VerticalDirection direction, Measurement measurement)
        {
            switch (direction)
            {
                case VerticalDirection.Top:
                    return PositionType.SideTop;
                case VerticalDirection.Bottom:
                    return PositionType.SideBottom;
                default:
                    return GetSideByElement(measurement, _view.UpDirection, PositionType.SideBottom, PositionType.SideTop);
            }
        }

        /// <summary>
        /// Moves the dimension line of a measurement by the base offset of its direction beyond the
        /// outermost of its points (its projected points and its two measured ends), to the side
        /// its settings ask for: top or right, else bottom or left.
        /// </summary>
        public void Place(Measurement measurement, bool isVertical)
        {
            if (measurement.TotalSegements == 0)
                return;

            var settings = measurement.MeasurementSettingsFromDimensionConfig;
            XYZ offsetDirection;
            double offset;
            if (isVertical)
            {
                offset = _settings.VerticalDimensionBaseOffset;
                offsetDirection = settings.HorizontalDirection == HorizontalDirection.Right ? _view.RightDirection : -_view.RightDirection;
            }
            else
            {
                offset = _settings.HorizontalDimensionBaseOffset;
                offsetDirection = settings.VerticalDirection == VerticalDirection.Top ? _view.UpDirection : -_view.UpDirection;
            }

            var points = measurement.MeasureSegments.Keys
                .Concat(new[] { measurement.FirstMeasureNonProjected, measurement.LastMeasureNonProjected })
                .Where(p => p != null);
            var outermost = points.Max(p => p.DotProduct(offsetDirection));
            var lineOrigin = measurement.MeasureLine.Origin;
            var shift = outermost - lineOrigin.DotProduct(offsetDirection) + offset;
            measurement.Move(offsetDirection * shift);
        }

        private static PositionType GetSideByElement(Measurement measurement, XYZ axis, PositionType before, PositionType after)
        {
            var line = measurement.MeasureLine.Origin.DotProduct(axis);
            var points = new[] { measurement.FirstMeasureNonProjected, measurement.LastMeasureNonProjected }
                .Where(p => p != null)
                .Select(p => p.DotProduct(axis))
                .ToList();

            if (points.Count == 0)
                return PositionType.SideCenterTotal;
            if (points.All(p => line < p - 1e-9))
                return before;
            if (points.All(p => line > p + 1e-9))
                return after;
            return PositionType.SideCenterTotal;
        }
    }
}
