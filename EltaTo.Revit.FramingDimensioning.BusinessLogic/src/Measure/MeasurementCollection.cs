/*
 * Groups measurements whose order directions are parallel and tracks the overall end points along
 * that order across all the measurements added, together with the references found at those
 * points. The first measurement fixes the order direction, the measurement direction and an
 * unbound comparison line through the origin. Each later measurement is checked for parallelism
 * and may push FirstMeasure or LastMeasure outward. GetTotalMeasurement turns the two ends into a
 * new two-point Measurement, and MoveTo moves the measure line of every member to one point.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.Extensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class MeasurementCollection :  IEnumerable<Measurement>, IEnumerable
    {
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private List<Measurement> _measurements;
        private XYZ _orderDirection;
        private XYZ _measurementDirection;
        /// <summary>
        /// Ends taken from different measurements are projected onto this line through the origin,
        /// so that their positions along the order can be compared even when they lie on different
        /// parallel lines.
        /// </summary>
        private Line _compareLine;

        public XYZ FirstMeasure { get; private set; }
        public XYZ LastMeasure { get; private set; }

        public XYZ Center
        {
            get { return (FirstMeasure + LastMeasure) / 2; }
        }
        public Reference FirstMeasureReference { get; private set; }

        public Reference LastMeasureReference { get; private set; }
        public int Count { get { return _measurements.Count; } }
        public MeasurementCollection()
            :this(new List<Measurement>())
        {            
        }
        public MeasurementCollection(IList<Measurement> list)
        {
            // The measurements of the list are added in order.
            _pointEqualityComparer = new PointEqualityComparer();
            _measurements = new List<Measurement>();
            if (list != null)
            {
                AddRange(list);
            }
        }
        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach (var measurement in measurements)
            {
                Add(measurement);
            } 
        }
        public void Add(Measurement measurement)
        {
            if (measurement == null)
            {
                throw new ArgumentNullException("measurement");
            }

            if (_measurements.Count == 0)
            {
                InitializeCollection(measurement);
                return;
            }

            // Measurements that are not parallel are rejected before they are stored.
            if (!_orderDirection.IsParallel(measurement.OrderDirection))
            {
                throw new ArgumentException("Order of all measurements in the collection must be parallel");
            }
                       
            _measurements.Add(measurement);

            if (FirstMeasure == null && LastMeasure == null)
            {
                IntializeSideMeasures(measurement);
                return;
            }

            UpdateSideMeasures(measurement);
        }       
             
        public IEnumerator<Measurement> GetEnumerator()
        {
            return _measurements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Every measurement is sent to the same point; a measurement without segments ignores the
        /// call in its own MoveTo.
        /// </summary>
        public void MoveTo(XYZ point)
        {
            foreach (var measurement in _measurements)
            {
                measurement.MoveTo(point);
            }
        }
        public Measurement GetTotalMeasurement()
        {
            // Returns null for an empty collection; if both ends coincide, the second Add is
            // recorded only as a duplicate and a single segment remains.
            if (_measurements.Count == 0)
            {
                return null;
            }

            var totalMeasurement = new Measurement(_orderDirection,_measurementDirection);
            totalMeasurement.Add(FirstMeasure, FirstMeasureReference);
            totalMeasurement.Add(LastMeasure, LastMeasureReference);

            return totalMeasurement;
        }
        private void UpdateSideMeasures(Measurement measurement)
        {
            var mFirst = measurement.FirstMeasure;
            var mLast = measurement.LastMeasure;
            // A measurement whose own first-to-last direction runs against the collection order
            // has its ends swapped, so that firstMeasure is the end lying against that order.
            bool isFirstFirst = _pointEqualityComparer
                .Equals(_orderDirection , (mLast - mFirst).Normalize());

            var firstMeasure = isFirstFirst ? mFirst : mLast;
            var lastMeasure = isFirstFirst ? mLast : mFirst;

            // Example with order (1,0,0), collection ends at x = 2 and x = 8, and a new
            // measurement from x = 0 to x = 5: 0 lies against the order from 2 and becomes
            // FirstMeasure, while 5 lies before 8 and leaves LastMeasure unchanged.
            if (IsSideMeasurement(firstMeasure, FirstMeasure, -_orderDirection))
            {
                FirstMeasure = firstMeasure;
                // The measurement's own indexer is given its own projected end, so the lookup hits
                // an exact key.
                FirstMeasureReference = measurement[firstMeasure];
            }

            if (IsSideMeasurement(lastMeasure, LastMeasure, _orderDirection))
            {
                LastMeasure = lastMeasure;
                LastMeasureReference = measurement[lastMeasure];
            }
        }
        private void InitializeCollection(Measurement measurement)
        {
            _measurements.Add(measurement);
            _orderDirection = measurement.OrderDirection;
            _compareLine = Line.CreateUnbound(XYZ.Zero, _orderDirection);
            _measurementDirection = measurement.Direction;

            IntializeSideMeasures(measurement);
        }
        private bool IsSideMeasurement(XYZ measure, XYZ compareTo, XYZ direction)
        {
            // Both points are projected onto the comparison line, and the result is true when
            // measure lies strictly in direction from compareTo.
            var ptMeasure = ProjectionUtils.GetPointProjected(_compareLine, measure);
            var ptCompare = ProjectionUtils.GetPointProjected(_compareLine, compareTo);


            return _pointEqualityComparer.Equals((ptMeasure - ptCompare).Normalize(), direction);
        }
        private void IntializeSideMeasures(Measurement measurement)
        {
            // The measurement's ends and their references become the collection's starting ends.
            FirstMeasure = measurement.FirstMeasure;
            LastMeasure = measurement.LastMeasure;
            FirstMeasureReference = measurement[FirstMeasure];
            LastMeasureReference = measurement[LastMeasure];
        }
    }
}
