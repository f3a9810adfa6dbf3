/*
 * Keeps the candidate insertions that lie closest to one side of the host. The side point is the
 * end of the host's dimension line that lies along the searching direction. A plane through that
 * point, normal to the direction, measures each insertion's distance. Only insertions that match
 * the smallest distance under DoubleEqualityComparer remain. GetMoveToHostSide gives the vector
 * from the host centre to that side point.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.Validators
{
    public class OnSideValidator : IInsertionValidator
    {
        private IEqualityComparer<double> numEqualityComparer;
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public OnSideValidator()
        {
            numEqualityComparer = new EltaTo.Revit.InsertExtensions.Common.EqualityComparers.DoubleEqualityComparer();
            _pointEqualityComparer = new EltaTo.Revit.InsertExtensions.Common.EqualityComparers.PointEqualityComparer();
        }

        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            // The plane has the searching direction as its normal and passes through the host's
            // side point.
            var plane = PlaneUtils.NewPlane(faceSearchingDirection, GetSidePoint(host, faceSearchingDirection));

            var defVals = insertInfos.Select(ii => new Tuple<InsertInfo, double>(ii, plane.DistanceTo(ii.InsertLocation))).ToList();
            // An empty candidate list yields an empty result. Ties within the comparer's tolerance are all
            // kept.
            if (defVals.Count == 0)
                return Enumerable.Empty<InsertInfo>();
            double minDistance = defVals.Min(ii => ii.Item2);
            return defVals.Where(ii => numEqualityComparer.Equals(ii.Item2, minDistance)).Select(ii => ii.Item1);
        }

        public XYZ? GetMoveToHostSide(ElementHostBase host, XYZ direction)
        {
            // For example, a host centred at (0,0,1.5) with side point (0,0,3) yields (0,0,1.5).
            return GetSidePoint(host, direction)-host.Center;
        }

        public XYZ? GetSidePoint(ElementHostBase host, XYZ direction)
        {
            var dimLine = host.GetDimensionLine(direction);
            // End 1 is chosen when the dimension line runs the same way as the direction,
            // otherwise end 0; a line from (0,0,0) to (0,0,3) gives (0,0,3) for direction (0,0,1)
            // and (0,0,0) for (0,0,-1).
            int endPointId = (_pointEqualityComparer.Equals(dimLine.Direction, direction)) ? 1 : 0;
            return dimLine.GetEndPoint(endPointId);
        }
    }
}
