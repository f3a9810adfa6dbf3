/*
 * Filters lists of wall join records by the LT joins subtype in the connection settings, keeping
 * either the joins with a gap or those without. Both public overloads act only for the WallJoins
 * type, a subtype other than AllJoins, an LT or LT-butt connection direction and a host that is a
 * wall; otherwise the list comes back unchanged. Each join whose target is also a wall is
 * classified by IsWallsJoinedWithNoGap, which flattens both location lines, checks that they touch
 * and asks Revit whether joins are allowed at the matching ends. Any exception makes a method fall
 * back to its input list or to false.
 */
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
    public class WallJoinsConnectionsEnforceConnectionSubtypeRule
    {
        /// <summary>
        /// Host whose wall instance and location line are compared with each join's target wall.
        /// </summary>
        private readonly ElementHost _host;
        /// <summary>
        /// Decides whether filtering applies at all (LT or LT-butt) and, for butt connections,
        /// which wall's end permission is tested.
        /// </summary>
        private readonly ConnectionDirection _connection;
        public WallJoinsConnectionsEnforceConnectionSubtypeRule(ElementHost host, ConnectionDirection connection)
        {
            _host = host;
            _connection = connection;
        }

        /// <summary>
        /// Joins here carry an end index of the host line; the point at that index becomes the
        /// connection point.
        /// </summary>
        public List<EndConnectionData> EnsureWallJoinsConnectionSubtype(
            List<EndConnectionData> joins, ConnTypeSettings connTypeSettings)
        {
            try
            {
                var connectionSubtype = connTypeSettings.LtJoinsConnectionSubtypeFilter;
                // When the subtype is AllJoins, the type is not WallJoins, or the connection is
                // not LT, the input list comes back unchanged.
                if (connTypeSettings.ConnectionType == ConnectionType.WallJoins 
                    && connectionSubtype != LTJoinsConnectionSubtype.AllJoins 
                    && _connection.IsLTOrLTButtConnection())
                {
                    // If the host is not a wall, the input list is returned as it is, not an empty
                    // list.
                    if (_host.Element.Instance is Autodesk.Revit.DB.Wall hostWall)
                    {
                        var filteredJoins = new List<EndConnectionData>();
                        foreach (var join in joins)
                        {
                            // Joins whose target is not a wall are dropped from the filtered
                            // result, whatever the subtype.
                            if (CollectorUtils.GetElement(_host.Element.Instance.Document,
                                join.ConnectToElementId) is Autodesk.Revit.DB.Wall connectedWall)
                            {
                                // Joins reported as having no gap are kept only for WithoutGap and
                                // all others only for WithGap, so under WithGap a join that Revit
                                // allows at both meeting ends is removed.
                                if (IsWallsJoinedWithNoGap(hostWall, connectedWall, join.ConnectedEndIndex))
                                {
                                    if (connectionSubtype == LTJoinsConnectionSubtype.WithoutGap)
                                    {
                                        filteredJoins.Add(join);
                                    }
                                }
                                else
                                {
                                    if (connectionSubtype == LTJoinsConnectionSubtype.WithGap)
                                    {
                                        filteredJoins.Add(join);
                                    }
                                }
                            }
                        }

                        return filteredJoins;
                    }
                }
            }
            catch
            {

            }

            // Reached when filtering does not apply or an exception is thrown partway; either way
            // the original list is returned, not a partly filtered one.
            return joins;
        }

        /// <summary>
        /// Same filter for point-based joins: join.Point is used directly as the connection point
        /// instead of an end index.
        /// </summary>
        public List<ConnectionData> EnsureWallJoinsConnectionSubtype(
            List<ConnectionData> joins, ConnTypeSettings connTypeSettings)
        {
            try
            {
                var connectionSubtype = connTypeSettings.LtJoinsConnectionSubtypeFilter;
                if (connTypeSettings.ConnectionType == ConnectionType.WallJoins
                    && connectionSubtype != LTJoinsConnectionSubtype.AllJoins
                    && _connection.IsLTOrLTButtConnection())
                {
                    if (_host.Element.Instance is Autodesk.Revit.DB.Wall hostWall)
                    {
                        var filteredJoins = new List<ConnectionData>();
                        foreach (var join in joins)
                        {
                            if (CollectorUtils.GetElement(_host.Element.Instance.Document,
                                join.ConnectToElementId) is Autodesk.Revit.DB.Wall connectedWall)
                            {
                                if (IsWallsJoinedWithNoGap(hostWall, connectedWall, join.Point))
                                {
                                    if (connectionSubtype == LTJoinsConnectionSubtype.WithoutGap)
                                    {
                                        filteredJoins.Add(join);
                                    }
                                }
                                else
                                {
                                    if (connectionSubtype == LTJoinsConnectionSubtype.WithGap)
                                    {
                                        filteredJoins.Add(join);
                                    }
                                }
                            }
                        }

                        return filteredJoins;
                    }
                }
            }
            catch
            {

            }

            return joins;
        }

        /// <summary>
        /// Turns the host end index into a point on the host's location line; an invalid index or
        /// any other failure counts as a gap (false).
        /// </summary>
        private bool IsWallsJoinedWithNoGap(Autodesk.Revit.DB.Wall hostWall, 
            Autodesk.Revit.DB.Wall connectedWall, int hostWallConnectedEnd)
        {
            try
            {
                return IsWallsJoinedWithNoGap(hostWall, connectedWall, 
                    _host.GetLocationLine().GetEndPoint(hostWallConnectedEnd));
            }
            catch
            {

            }

            return false;
        }

        private bool IsWallsJoinedWithNoGap(Autodesk.Revit.DB.Wall hostWall, 
            Autodesk.Revit.DB.Wall connectedWall, Autodesk.Revit.DB.XYZ connectionPoint)
        {
            try
            {
                //we should project Curves to some plane 
                //because they might not be realy on the same Z level or Parallel 
                //and we will not get correct results but is not practical because 
                //they will join correct only with other walls of same type
                var plane = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(Autodesk.Revit.DB.XYZ.BasisZ, Autodesk.Revit.DB.XYZ.Zero);
                var hostLine = _host.GetLocationLine().CurveProjectionOnPlane(plane);
                var connectedLine = ConnectionFinderByRule.GetElementLocationLine(connectedWall).CurveProjectionOnPlane(plane);

                // Host end nearest the connection point; it later picks which end of the connected
                // line is tested.
                int hostJoinEnd = PointUtils.GetCurveEndIndexCloserToPoint(hostLine, connectionPoint);
                // Default test: an end of the connected line lies on the host line.
                bool isConnected =
                hostLine.IsPointOnCurve(connectedLine.GetEndPoint(0)) ||
                hostLine.IsPointOnCurve(connectedLine.GetEndPoint(1));

                // Butt connections reverse the test: an end of the host line must lie on the
                // connected line, replacing the earlier result.
                if (_connection.IsButtConnection())
                {
                    isConnected =
                        connectedLine.IsPointOnCurve(hostLine.GetEndPoint(0)) ||
                        connectedLine.IsPointOnCurve(hostLine.GetEndPoint(1));
                }

                if (isConnected)
                {
                    // Non-butt defaults: the connected wall's end permission decides the result.
                    var elementForAllowedJoin = connectedWall;
                    var hostElementWallForAllowedJoin = hostWall;
                    // Connected end nearest the host's joining end; for example, if host end 1
                    // sits at connected end 0, connectedEnd is 0.
                    int connectedEnd = PointUtils.GetCurveEndIndexCloserToPoint(connectedLine, hostLine.GetEndPoint(hostJoinEnd));
                    var hostElementEndIndex = hostJoinEnd;
                    var connectedCurve = connectedLine;
                    var hostCurve = hostLine;
                    // Butt connection: host and connected walls swap roles, so the host wall's
                    // joining end is the one checked first.
                    if (_connection.IsButtConnection())
                    {
                        elementForAllowedJoin = hostWall;
                        hostElementWallForAllowedJoin = connectedWall;
                        hostElementEndIndex = connectedEnd;
                        connectedEnd = hostJoinEnd;
                        connectedCurve = hostLine;
                        hostCurve = connectedLine;
                    }
                    //we should change index because direction of wall will affect which end should be deleted !!!
                    if (!VectorUtils.IsVectorsEqual(connectedCurve.GetVectorOfCurve(), elementForAllowedJoin.GetVectorOfElementLocationCurve()))
                    {
                        // Flips 0 to 1 or 1 to 0 when the projected curve's vector differs from
                        // the wall's location-curve vector, so the index matches the end numbering
                        // WallUtils uses for that wall.
                        connectedEnd = (connectedEnd + 1) % 2;
                    }

                    if (!VectorUtils.IsVectorsEqual(hostCurve.GetVectorOfCurve(), hostElementWallForAllowedJoin.GetVectorOfElementLocationCurve()))
                    {
                        // Same correction for the other wall's end index.
                        hostElementEndIndex = (hostElementEndIndex + 1) % 2;
                    }

                    //here we should check if walls are connected with end points to ensure that joins are not allowed
                    if (!hostLine.IsCurvesConnectedWithEndPoints(connectedLine))
                    {
                        // Lines that touch but do not meet end to end, as in a T: only the joining
                        // wall's end permission matters.
                        return Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(elementForAllowedJoin, connectedEnd);
                    }
                    else
                    {
                        // Lines meeting end to end: both walls must allow joins at their meeting
                        // ends.
                        return Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(elementForAllowedJoin, connectedEnd)
                        && Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(hostElementWallForAllowedJoin, hostElementEndIndex);
                    }
                }
            }
            catch
            {

            }

            // Lines that do not touch, or any exception, count as a gap.
            return false;
        }
    }
}
