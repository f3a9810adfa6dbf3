using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;
using System.Collections.Generic;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    /// <summary>
    /// L check that counts only points matching end 1 of the main line and lying inside the host.
    /// </summary>
    public class EndLConnectionChecker : IConnectionChecker
    {
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IButtConnectionChecker _endConnectionChecker;
        private ElementHost _elementHost;
        public EndLConnectionChecker(IButtConnectionChecker endConnectionChecker, ElementHost elementHost)
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _endConnectionChecker = endConnectionChecker;
            _elementHost = elementHost;
        }
        public bool HasConnection(Line mainLine, XYZ point)
        {
            return _pointEqualityComparer.Equals(mainLine.GetEndPoint(1), point) 
                && _elementHost.IsPointInsideHost(point);
        }

        /// <summary>
        /// Either end of the other line may touch, but an end-type connection on either end
        /// excludes it.
        /// </summary>
        public bool HasConnection(Line mainLine, Line otherLine)
        {
            return
                (HasConnection(mainLine, otherLine.GetEndPoint(1)) ||
                HasConnection(mainLine, otherLine.GetEndPoint(0))) 
                && !HasEndConnection(mainLine, otherLine);
        }

        public bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost)
        {
            //connection can be only on other Line endPoint that is closer to mainLine Start
            int otherLineConnectionIndex = otherLine.CloserEndToPoint(mainLine.GetEndPoint(0));
            var connectionPoint = otherLine.GetEndPoint(otherLineConnectionIndex);
            //move line by center distance so we will get it outside of final condition and join correctly
            //also we should move height line because width line can be widthLine so it works 
            //we should move it by height so we can check it with mainLine
            var vector = connectionPoint - otherElementHost.LengthCurve.GetCenter();
            var newOtherElementHeightCurve = otherElementHost.WidthCurve.MoveLine(vector);
            // Argument order is swapped here: the other line is treated as the main line in the
            // end check.
            return !_endConnectionChecker.HasConnectionForUnjoined(otherLine, mainLine, connectionPoint, otherElementHost)
                && newOtherElementHeightCurve.Distance(mainLine.GetEndPoint(1)) < 1e-05;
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

        private bool HasEndConnection(Line mainLine, Line otherLine)
        {
            return _endConnectionChecker.HasConnection(mainLine, otherLine, otherLine.GetEndPoint(0)) ||
                _endConnectionChecker.HasConnection(mainLine, otherLine, otherLine.GetEndPoint(1));
        }
    }

}
