using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;
using System.Collections.Generic;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.Geometry;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    /// <summary>
    /// L check that needs an end of the other line at an end of the main line, inside the host,
    /// with no end-type connection.
    /// </summary>
    public class LConnectionChecker : IConnectionChecker
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        private readonly IButtConnectionChecker _lButtConnectionChecker;
        private readonly IButtConnectionChecker _endConnectionChecker;
        private readonly ElementHost _elementHost;
        public LConnectionChecker(IButtConnectionChecker lButtConnectionChecker, IButtConnectionChecker endConnectionChecker, ElementHost elementHost)
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _endConnectionChecker = endConnectionChecker;
            _lButtConnectionChecker = lButtConnectionChecker;
            _elementHost = elementHost;
        }
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            // Either end of the other line may touch; an end-type connection on either end
            // excludes the pair.
            return 
                (HasConnection(mainLine, otherLine.GetEndPoint(0)) ||
                HasConnection(mainLine, otherLine.GetEndPoint(1))) 
                && !HasEndConnection(mainLine, otherLine);
        }

        public bool HasConnection(Line mainLine, XYZ point)
        {
            // Points match main line ends through the point comparer's tolerance.
            return IsPointInEnd(mainLine, point) && _elementHost.IsPointInsideHost(point);
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement)
        {
            // Elements without a host object never count as connected.
            var otherElementHost = ElementHost.GetObjectHost(otherElement);
            if(otherElementHost == null)
            {
                return false;
            }

            return HasConnectionUnjoined(mainLine, otherLine, otherElementHost);
        }
        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            //this is complicated we should check are there any points of other Line on MainLine 
            //and then move each other edge by it's hafl of opther width so we can check 
            //maybe we intersect with end or maybe with start , so this is why we move each line by value of half Width
            //and in the end if there is intersection with any side we will return true

            //first we should know othere Line index and keep it correctly, so this is why 
            int otherStartEnd = otherLine.CloserEndToPoint(mainLine.GetEndPoint(0));
            int otherEndEnd = otherLine.CloserEndToPoint(mainLine.GetEndPoint(1));

            // Main and other line are swapped for the butt check, so each other line end is tested
            // in turn; either one passing is enough.
            return
                _lButtConnectionChecker.HasConnectionForUnjoined(otherLine, mainLine, otherLine.GetEndPoint(otherStartEnd), otherElementHost) ||
                _lButtConnectionChecker.HasConnectionForUnjoined(otherLine, mainLine, otherLine.GetEndPoint(otherEndEnd), otherElementHost);
        }

        private bool IsPointInEnd(Line mainLine, XYZ point)
        {
            return _pointEqualityComparer.Equals(mainLine.GetEndPoint(0), point) ||
                _pointEqualityComparer.Equals(mainLine.GetEndPoint(1), point);
        }

        private bool HasEndConnection(Line mainLine, Line otherLine)
        {
            return _endConnectionChecker.HasConnection(mainLine, otherLine, otherLine.GetEndPoint(0)) ||
                _endConnectionChecker.HasConnection(mainLine, otherLine, otherLine.GetEndPoint(1));
        }
    }
}
