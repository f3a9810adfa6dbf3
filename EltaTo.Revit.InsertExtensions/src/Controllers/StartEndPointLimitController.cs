/*
 * Keeps points at least a start limit away from a start point and at least an end limit away from
 * an end point, measuring both distances with PointUtils.GetDistance along one direction. The
 * insertion overload moves each PointDetailInsertion's layout location in place. It does this
 * lazily, so a location changes only when its item is enumerated.
 */
using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Controllers
{
    public class StartEndPointLimitController
    {
        public StartEndPointLimitController(XYZ startPoint, XYZ endPoint, XYZ direction, double startLimit, double endLimit)
        {
            _startPoint = startPoint;
            _endPoint = endPoint;
            _direction = direction;
            _startLimit = startLimit;
            _endLimit = endLimit;
        }

        private XYZ _startPoint { get; set; }
        private XYZ _endPoint { get; set; }
        private XYZ _direction { get; set; }
        private double _startLimit { get; set; }
        private double _endLimit { get; set; }
        /// <summary>
        /// Each item is changed as it is yielded, so nothing moves until the sequence is
        /// enumerated.
        /// </summary>
        public IEnumerable<PointDetailInsertion> ControllStartEndPointsPositionByLimit(IEnumerable<PointDetailInsertion> pointList)
        {
            foreach (PointDetailInsertion item in pointList)
            {
                item.SetLayoutLocation(ChangeStartEndPointByLimit(item.LayoutLocation));
                yield return item;
            }
        }
        /// <summary>
        /// Example: with a start limit of 2 and a distance from start of 0.5, the point moves 1.5
        /// along the direction. The end check then measures the already moved point and pushes it
        /// back against the direction, so when the two limits conflict the end limit wins. Each
        /// shift is skipped when its reference point is null.
        /// </summary>
        public XYZ ChangeStartEndPointByLimit(XYZ point)
        {
            var distanceFromStart = PointUtils.GetDistance(_startPoint, point, _direction);

            if (_startPoint != null && distanceFromStart < _startLimit)
            {
                point = point + _direction * (_startLimit - distanceFromStart);
            }

            var distanceFromEnd = PointUtils.GetDistance(_endPoint, point, _direction);

            if (_endPoint != null && distanceFromEnd < _endLimit)
            {
                point = point - _direction * (_endLimit - distanceFromEnd);
            }
            return point;
        }
    }
}
