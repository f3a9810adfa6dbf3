/*
 * Finds the elements around a host element that connect to it under one rule's connection
 * settings, and returns connection records for the ends of the host's analysis line or for
 * directions. Candidates come from GetAroundElements, limited to MaximalSearchingDistance. The
 * host line is compared with each candidate's location line. When the two lines do not touch, one
 * of them is extended to their intersection. Checker objects wired once in Initialize then decide
 * whether a pair matches a connection kind. Caller-supplied delegates supply search directions,
 * adjust end data and filter every result list before it is returned.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using EltaTo.Revit.InsertExtensions.Common.Models;
using EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers;
using EltaTo.Revit.InsertExtensions.Intersections.IntersectionFinders;
using EltaTo.Revit.InsertExtensions.Model;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils.MaterialUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.InsertExtensions.Intersections
{
    public partial class ConnectionFinderByRule : IConnectionFinder
    {
        /// <summary>
        /// Main element whose connections are searched; its analysis line is the reference for
        /// every distance, lengthening and end index below.
        /// </summary>
        private readonly ElementHost _elementHost;
        private readonly SDRule _rule;
        private readonly ConnTypeSettings _connectionSettings;
        private readonly XAxisSettings _xAxisSettings;

        /// <summary>
        /// Takes the main line, the other line, the main-line point at the connected end and the
        /// host, and returns a direction. GetConnectedElements keeps its own side normal when this
        /// returns null or throws. GetConnectionEnds stores whatever it returns as
        /// SearchingDirection.
        /// </summary>
        private readonly Func<
            Line,
            Line,
            XYZ,
            ElementHost,
            XYZ> _directionProvider;

        /// <summary>
        /// Receives the found end connections, side vectors keyed by main-line end index (0 or 1)
        /// and the host's searching directions. It runs before the end-point filter, so it can
        /// change the data the filter sees.
        /// </summary>
        private readonly Action<
            IEnumerable<EndConnectionData>, 
            Dictionary<int, List<VectorWithStart>>, 
            HashSet<XYZ>> _updateConnectionDataByOtherConnections;

        /// <summary>
        /// Butt checkers built in Initialize; each Start/End variant wraps its base checker with
        /// end index 0 or 1.
        /// </summary>
        private IButtConnectionChecker _endConnection;
        private IButtConnectionChecker _endConnectionStart;
        private IButtConnectionChecker _endConnectionEnd;

        private IButtConnectionChecker _tButtConnection;
        private IButtConnectionChecker _tButtStartConnection;
        private IButtConnectionChecker _tButtEndConnection;

        private IButtConnectionChecker _lButtConnection;
        private IButtConnectionChecker _lButtStartConnection;
        private IButtConnectionChecker _lButtEndConnection;

        /// <summary>
        /// Connection checkers are also built in Initialize. The L start/end variants wrap
        /// _lConnection with end index 0 or 1.
        /// </summary>
        private IConnectionChecker _tConnection;

        private IConnectionChecker _lConnection;
        private IConnectionChecker _lConnectionStart;
        private IConnectionChecker _lConnectionEnd;


        /// <summary>
        /// Passed as the second checker to GetConnectionEnds when the rule is not a side-point
        /// rule.
        /// </summary>
        private IConnectionChecker _emptyConnection;

        private bool _topByProject;
        /// <summary>
        /// Last step of GetConnectionEnds; its returned list replaces the collected one.
        /// </summary>
        private readonly Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> _onEndPointConnectionsFoundFilterConnections;
        /// <summary>
        /// Last step of GetConnectedElements; its returned list replaces the collected one.
        /// </summary>
        private readonly Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> _onConnectionsFoundFilterConnections;
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Optional second finder. When it is set, HasConnectionOnDirectionsOther asks it instead
        /// of this instance.
        /// </summary>
        private readonly IConnectionFinder _lFinder;
        private EndConnectionFilter _endConnectionFilter;

        /// <summary>
        /// Axis that every accepted connection side must be parallel to; null means any side is
        /// accepted.
        /// </summary>
        private readonly XYZ _validConnectionVectorAnySide;

        public ConnectionFinderByRule(
            ElementHost elementHost, 
            SDRule rule, 
            Func<Line, Line, XYZ, ElementHost, XYZ> directionProvider,
            Action<
                IEnumerable<EndConnectionData>,
                Dictionary<int, List<VectorWithStart>>,
                HashSet<XYZ>> updateConnectionDataByOtherConnections,
            Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> onEndPointConnectionsFoundFilterConnection,
            Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> onConnectionsFoundFilterConnection,
            IConnectionFinder lFinder = null)
        {
            // Fields read by Initialize (_elementHost, _xAxisSettings) are assigned before it is
            // called at the line below.
            _elementHost = elementHost;
            _rule = rule;
            _connectionSettings = rule.ConnTypeSettings;
            _xAxisSettings = rule.XAxis;
            _directionProvider = directionProvider;
            _updateConnectionDataByOtherConnections = updateConnectionDataByOtherConnections;
            _pointEqualityComparer = new PointEqualityComparer();
            Initialize();
            _onEndPointConnectionsFoundFilterConnections = onEndPointConnectionsFoundFilterConnection;
            _onConnectionsFoundFilterConnections = onConnectionsFoundFilterConnection;
            _lFinder = lFinder;

            // Computed once here, after _rule and _elementHost are set, because the method reads
            // both fields.
            _validConnectionVectorAnySide = GetValidConnectionDirectionAnySide(_rule, _elementHost);
            _endConnectionFilter = new EndConnectionFilter(this);
        }

        /// <summary>
        /// Only column and framing hosts get a restriction. An end rule gives the length axis, a
        /// side rule the width axis, and any other rule the height axis. Because the later test is
        /// parallelism, either sign of that axis is accepted.
        /// </summary>
        private XYZ GetValidConnectionDirectionAnySide(
            SDRule rule, 
            ElementHost elementHost)
        {
            if (elementHost is StrColumnHost ||
                elementHost is StructuralFramingHost)
            {
                if (_rule.IsEndRule())
                {
                    return _elementHost.LengthCurve.Direction;
                }
                else if (_rule.IsSideRule())
                {
                    return _elementHost.WidthCurve.Direction;
                }
                else
                {
                    return _elementHost.HeightCurve.Direction;
                }
            }
            return null;
        }

        #region Public Methods
        /// <summary>
        /// Maps each requested direction to a checker and to the post-processing that direction
        /// needs. Any unlisted value throws.
        /// </summary>
        public IEnumerable<ConnectionData> GetConnectedElements(
            ConnectionDirection connection)
        {
            switch (connection)
            {
                // T and LRBtFlat share _tConnection; only the ConnectionType written into the
                // records differs.
                case ConnectionDirection.T:
                    return GetConnectedElements(_tConnection, ConnectionDirection.T);
                case ConnectionDirection.LRBtFlat:
                    return GetConnectedElements(_tConnection, ConnectionDirection.LRBtFlat);
                case ConnectionDirection.LRBt:
                    // Collects the main-line end indices that have a butt end connection, with
                    // parallel lines allowed. L connections at those ends are then dropped.
                    // Example: if end 0 has an end connection, only L records with
                    // ConnectedEndIndex 1 are returned.
                    var straightConnectionEnds = GetConnectionEnds(
                        _endConnection,
                        _rule.IsSidePointRule() ?
                        _lConnection :
                        _emptyConnection,
                        true)
                        .Select(x => x.ConnectedEndIndex);

                    return GetConnectedElements(_lConnection, ConnectionDirection.LRBt)
                        .Where(x => !straightConnectionEnds.Contains(x.ConnectedEndIndex));
                // Any end connection at the start end (index 0) suppresses start L connections
                // entirely, and the result is an empty list.
                case ConnectionDirection.StStart:
                    if (GetConnectionEnds(
                        _endConnectionStart,
                        _rule.IsSidePointRule() ?
                        _lConnection :
                        _emptyConnection,
                        true).Any())
                    {
                        return new List<ConnectionData>();
                    }

                    return GetConnectedElements(_lConnectionStart, ConnectionDirection.StStart);
                // Same rule as StStart, applied to the end at index 1.
                case ConnectionDirection.StEnd:
                    if (GetConnectionEnds(
                        _endConnectionEnd,
                        _rule.IsSidePointRule() ?
                        _lConnection :
                        _emptyConnection,
                        true).Any())
                    {
                        return new List<ConnectionData>();
                    }

                    return GetConnectedElements(_lConnectionEnd, ConnectionDirection.StEnd);
                // Keeps an L connection only at an end that is butt-connected to exactly one
                // distinct element. That end must also have L connections to one or two distinct
                // elements. Example: end 1 butts element A only and has L links to B and C, so the
                // first record of the end-1 group is returned.
                case ConnectionDirection.EnclosedLRBt:

                    var lConnections = GetConnectedElements(_lConnection, ConnectionDirection.LRBt);
                    // Allowed counts of distinct connected elements per end in the L groups.
                    var nLConnsPerEnd = new int[] { 1, 2 };
                    var connectionEndData = GetConnectionEnds(_endConnection,                        _rule.IsSidePointRule() ?
                            _lConnection :
                            _emptyConnection,
                            true)
                        .GroupBy(x => x.ConnectedEndIndex)
                        .Where(g => g.Select(x => x.ConnectToElementId).Distinct().Count() == 1)
                        .Select(g => g.First());

                    //Filter only one connection from just one end connection.
                    var enclosedConnectionData = lConnections
                        .GroupBy(x => x.ConnectedEndIndex)
                        .Where(g => nLConnsPerEnd.Contains(g.Select(x => x.ConnectToElementId).Distinct().Count()))
                        .Select(g => g.First());
                    // At most one record per end index, since both groupings are keyed by
                    // ConnectedEndIndex.
                    var connections = new List<ConnectionData>();

                    foreach (var groupedEnd in enclosedConnectionData)
                    {
                        if (connectionEndData.Any(
                            x => x.ConnectedEndIndex == groupedEnd.ConnectedEndIndex))
                        {
                            connections.Add(groupedEnd);
                        }
                    }
                    return connections;
                // Returns the start-end L connections only when the start also has an end
                // connection and at least one L connection exists. The records are tagged LRBt,
                // not EnclosedStStart.
                case ConnectionDirection.EnclosedStStart:
                    {
                        var startLConnections = GetConnectedElements(_lConnectionStart, ConnectionDirection.LRBt);
                        if (GetConnectionEnds(
                                _endConnectionStart,
                                _rule.IsSidePointRule() ?
                                _lConnection :
                                _emptyConnection,
                                true).Any() &&
                            startLConnections.Any())
                        {
                            return startLConnections;
                        }

                        return new List<ConnectionData>();
                    }
                // Mirror of EnclosedStStart for the end at index 1, again tagged LRBt.
                case ConnectionDirection.EnclosedStEnd:
                    {
                        var endLConnections = GetConnectedElements(_lConnectionEnd, ConnectionDirection.LRBt);
                        if (GetConnectionEnds(
                                _endConnectionEnd,
                                _rule.IsSidePointRule() ?
                                _lConnection :
                                _emptyConnection,
                                true).Any() &&
                            endLConnections.Any())
                        {
                            return endLConnections;
                        }

                        return new List<ConnectionData>();
                    }
                default:
                    throw new InvalidOperationException("Invalid connection value " + connection.ToString());
            }
        }

        private Line GetMainElementLocationLineForConnectionAnalysis()
        {
            return GetMainElementLocationLineForConnectionAnalysis(_elementHost);
        }

        /// <summary>
        /// Columns are analysed along their height curve, and every other host along its location
        /// line. It is static so the same choice can be made outside an instance.
        /// </summary>
        public static Line GetMainElementLocationLineForConnectionAnalysis(
            ElementHost mainElement)
        {
            if (mainElement is StrColumnHost)
            {
                return mainElement.HeightCurve;
            }

            return mainElement.GetLocationLine();
        }

        /// <summary>
        /// True as soon as one direction yields at least one end connection; Any stops at the first
        /// such direction.
        /// </summary>
        public bool HasConnectionOnDirections(
            params ConnectionDirection[] connectionDirections)
        {
            return connectionDirections.Any(
                connectionDirection => GetConnectionEnds(connectionDirection).Any());
        }

        /// <summary>
        /// Any exception from either path is swallowed and reported as false.
        /// </summary>
        public bool HasConnectionOnDirectionsOther(
            params ConnectionDirection[] connectionDirections)
        {
            try
            {
                if (_lFinder != null)
                {
                    return connectionDirections.Any(
                        connectionDirection => _lFinder.GetConnectedElements(connectionDirection).Any());
                }
                else
                {
                    return HasTOrLOrStConnections(connectionDirections);
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Uses the direction-based GetConnectedElements, so the post-processing in that switch
        /// applies to each direction tested.
        /// </summary>
        public bool HasTOrLOrStConnections(ConnectionDirection[] connectionDirections)
        {
            return connectionDirections.Any(
                                connectionDirection => GetConnectedElements(connectionDirection).Any());
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// For each candidate, it gets the candidate's line and works out whether the two lines
        /// touch or can be made to meet. It asks the checker for a match and measures the side of
        /// the connection. It then builds a ConnectionData when that side lies on the allowed axis.
        /// Candidates without a line, or that fail any step, are skipped.
        /// </summary>
        public IEnumerable<ConnectionData> GetConnectedElements(
            IConnectionChecker connectionChecker,
            ConnectionDirection connectionType)
        {
            var line = GetMainElementLocationLineForConnectionAnalysis();

            var connectionDatas = new List<ConnectionData>();

            var arounds = GetAroundElements(_connectionSettings);

            foreach (var around in arounds)
            {
                var aroundLine = GetElementLocationLine(around);
                if (aroundLine == null)
                {
                    continue;
                }

                // Joined means exactly one endpoint of the candidate's line lies on the main line.
                var isLinesJoined = IsLinesJoined(line, aroundLine);
                if (!isLinesJoined)
                {
                    // Not joined: a distance of zero within tolerance is skipped, and so is one
                    // beyond MaximalSearchingDistance.
                    var distance = GetDistance(line, aroundLine);
                    if (DoubleUtilities.IsDoublesEqual(distance, 0.0) || distance > _connectionSettings.MaximalSearchingDistance)
                    {
                        continue;
                    }

                    // The candidate's line is extended to meet the main line's extension. Null
                    // means the candidate already crosses the main line within its bounds, or the
                    // lines never meet, and the candidate is skipped.
                    aroundLine = LengthenLineForConnection(aroundLine, line);
                    if (aroundLine == null)
                    {
                        continue;
                    }
                }

                if (!connectionChecker.HasConnectionUnjoined(line, aroundLine, around))
                {
                    continue;
                }

                // The main line is also extended toward the candidate; if it already reaches it,
                // the unchanged line is used.
                var lengthenedMain = LengthenLineForConnection(line, aroundLine);

                if (lengthenedMain == null)
                {
                    lengthenedMain = line;
                }

                var sideOfConnection = GetSideOfConnection(
                    lengthenedMain,
                    aroundLine,
                    _elementHost);

                if (_topByProject)
                {
                    _ = _elementHost;
                }
                else
                {
                    _ = _elementHost;
                }

                // Index of the main-line end nearer to the connection point; it decides start
                // versus end in the record.
                var connectedEnd = PointUtils.GetCurveEndIndexCloserToPoint(line, sideOfConnection.Start);

                var connectionDirection = sideOfConnection.Direction;

                // The provider may replace the side normal. An exception keeps the side normal.
                try
                {
                    var newConnectionDirection = _directionProvider.Invoke(
                        line,
                        aroundLine,
                        line.GetEndPoint(connectedEnd),
                        _elementHost);
                    if (newConnectionDirection != null)
                    {
                        connectionDirection = newConnectionDirection;
                    }
                }
                catch
                {
                }

                // The allowed-axis test uses the raw side normal, not the direction returned by
                // the provider.
                if (IsConnectionDirectionAllowed(sideOfConnection))
                {
                    var connection = new ConnectionData
                    {
                        Point = sideOfConnection.Start,
                        ConnectToElementId = around.Id.IntOrLong(),
                        ConnectionDirection = _elementHost.GetLocationSearch(connectionDirection),
                        ConnectedEndIndex = connectedEnd,
                        ConnectedEndIndexForWritingStartEnd = connectedEnd,
                        OtherConnectedElementEndIndex = PointUtils.GetCurveEndIndexCloserToPoint(
                            aroundLine,
                            sideOfConnection.Start),
                        ConnectionType = connectionType
                    };

                    // Butt types keep the main end index for start/end writing and set the other
                    // element's end to -1. All other types do the reverse.
                    if (connectionType.IsButtConnection())
                    {
                        //Not a T connection then other end doesn't matter.
                        connection.OtherConnectedElementEndIndex = -1;
                    }
                    else
                    {
                        connection.ConnectedEndIndexForWritingStartEnd = -1;
                    }

                    // End of the candidate line nearest the connection point. The vector below
                    // runs from that end to the far end, since (i + 1) % 2 picks the other index.
                    var otherConnectedElementEnd =
                        PointUtils.GetCurveEndIndexCloserToPoint(aroundLine, sideOfConnection.Start);

                    connection.ConnectedElementDirectionFromConnection =
                        VectorUtils.GetVector(aroundLine.GetEndPoint(otherConnectedElementEnd),
                            aroundLine.GetEndPoint((otherConnectedElementEnd + 1) % 2));

                    // Stores the unmodified side normal alongside the possibly replaced
                    // ConnectionDirection.
                    connection.DirectionFromIntersectionToConnectedElementByMainElementVectors =
                        sideOfConnection.Direction;

                    connectionDatas.Add(connection);
                }
            }

            connectionDatas = _onConnectionsFoundFilterConnections.Invoke(connectionDatas, _connectionSettings);
            return connectionDatas;
        }

        /// <summary>
        /// Parallel in either sense passes. A null axis (hosts other than column or framing)
        /// accepts everything.
        /// </summary>
        private bool IsConnectionDirectionAllowed(
            VectorWithStart connectionDirection)
        {
            return _validConnectionVectorAnySide == null ||
                VectorUtils.AreParallel(
                    connectionDirection.Direction,
                    _validConnectionVectorAnySide);
        }

        /// <summary>
        /// Tests both ends of the main line against every nearby element with the butt checker and
        /// records matching ends. Using the second checker, it also collects side vectors per end.
        /// Both go to the update delegate and then to the end-point filter.
        /// </summary>
        public IEnumerable<EndConnectionData> GetConnectionEnds(
            IButtConnectionChecker buttConnectionChecker,
            IConnectionChecker otherConnectionChecker,
            bool allowParallel = false)
        {
            var connectionEnds = new List<EndConnectionData>();

            var sideOfConnectionDictionary = new Dictionary<int, List<VectorWithStart>>();

            var arounds = GetAroundElements(_connectionSettings);

            var line = GetMainElementLocationLineForConnectionAnalysis();

            var mainLineEnds = new int[] { 0, 1 };
            foreach (var around in arounds)
            {
                var aroundLine = GetElementLocationLine(around);
                if (aroundLine == null)
                {
                    continue;
                }

                var lengthenedMain = line;

                // The argument order here is candidate first, so this tests whether exactly one
                // end of the main line lies on the candidate's line. GetConnectedElements tests
                // the reverse.
                var isLinesJoined = IsLinesJoined(aroundLine, line);
                if (!isLinesJoined)
                {
                    // Unlike GetConnectedElements, a zero distance is not skipped here.
                    var distance = GetDistance(line, aroundLine);
                    if (distance > _connectionSettings.MaximalSearchingDistance)
                    {
                        continue;
                    }

                    // If the main line cannot be extended to an intersection, the fallback passes
                    // the measured distance to LineUtils.LengthenLine for both ends.
                    lengthenedMain = LengthenLineForConnection(line, aroundLine) ??
                        LineUtils.LengthenLine(line, distance, distance);
                }

                // Parallel pairs are dropped unless the caller allows them; the public direction
                // switch always passes true.
                if (!allowParallel &&
                    LineUtils.IsLinesParallel(lengthenedMain, aroundLine))
                {
                    continue;
                }

                foreach (var endIndex in mainLineEnds)
                {
                    // The butt checker is asked about this end point of the (possibly lengthened)
                    // main line; each match adds one EndConnectionData.
                    if (buttConnectionChecker.HasConnectionForUnjoined(lengthenedMain, aroundLine, lengthenedMain.GetEndPoint(endIndex), _elementHost))
                    {
                        connectionEnds.Add(GetEndConnectionData(
                            endIndex,
                            around.Id.IntOrLong(),
                            _directionProvider.Invoke(
                                lengthenedMain,
                                aroundLine,
                                lengthenedMain.GetEndPoint(endIndex),
                                _elementHost),
                            lengthenedMain));
                    }

                    // For the second checker, a joined candidate is used as it is, and an unjoined
                    // one is extended toward the lengthened main line. A null result skips this
                    // part.
                    var connectionLine = isLinesJoined ? aroundLine : LengthenLineForConnection(aroundLine, lengthenedMain);

                    if (connectionLine != null)
                    {
                        if (isLinesJoined ?
                            otherConnectionChecker.HasConnection(line, aroundLine) :
                            otherConnectionChecker.HasConnectionUnjoined(line, connectionLine, around))
                        {
                            // The intersection is the end of the connection line lying on the
                            // lengthened main line, with end 1 as the default.
                            var intersectionPoint = LineUtils.IsPointInLine(lengthenedMain, connectionLine.GetEndPoint(0)) ?
                                connectionLine.GetEndPoint(0) :
                                connectionLine.GetEndPoint(1);

                            // Records the side vector only under the end nearest the intersection.
                            // This check is needed because the loop visits both ends, and without
                            // it the same vector would be added twice.
                            var closerEnd = CurveUtils.CloserEndToPoint(line, intersectionPoint);
                            if (closerEnd == endIndex)
                            {
                                if (!sideOfConnectionDictionary.ContainsKey(closerEnd))
                                {
                                    sideOfConnectionDictionary.Add(closerEnd, new List<VectorWithStart>());
                                }

                                sideOfConnectionDictionary[closerEnd].Add(
                                    GetSideOfConnection(
                                        lengthenedMain,
                                        connectionLine,
                                        _elementHost));
                            }
                        }
                    }
                }
            }

            // Host searching directions for the rule's X-axis location, de-duplicated with the
            // point comparer.
            var normalsOfElement = _elementHost.GetSearchingDirections(
                _xAxisSettings.Location).ToHashSetExt(_pointEqualityComparer);

            _updateConnectionDataByOtherConnections.Invoke(
                connectionEnds, sideOfConnectionDictionary, normalsOfElement);

            connectionEnds = _onEndPointConnectionsFoundFilterConnections.Invoke(connectionEnds, _connectionSettings);

            return connectionEnds;
        }

        /// <summary>
        /// Returns null when the bounded line already meets the other line's infinite extension, or
        /// when the two infinite lines do not intersect. Otherwise it returns the line lengthened
        /// to the intersection. Example: a line from (0,0) to (10,0) with a vertical other line at
        /// x = 12 gives a line reaching (12,0).
        /// </summary>
        private Line LengthenLineForConnection(
            Line lineToLengthen,
            Line otherLine)
        {
            var otherLineUnbound = Line.CreateUnbound(
                otherLine.Origin,
                otherLine.Direction);

            var thisLineUnbound = Line.CreateUnbound(
                lineToLengthen.Origin,
                lineToLengthen.Direction);

            var intersectionPointInBounds = IntersectionUtils
                .GetLinesIntersectionPoint(lineToLengthen, otherLineUnbound);

            if (intersectionPointInBounds != null)
            {
                return null;
            }

            var intersection = IntersectionUtils.GetLinesIntersectionPoint(thisLineUnbound, otherLineUnbound);

            if (intersection == null)
            {
                return null;
            }

            return LineUtils.LengthenLineToPoint(lineToLengthen, intersection);
        }

        /// <summary>
        /// Returns true only when exactly one endpoint of connectedLine lies on mainLine. Both
        /// endpoints on it (overlap) or neither gives false.
        /// </summary>
        private bool IsLinesJoined(Line mainLine, Line connectedLine)
        {
            var connectedLineStart = connectedLine.GetEndPoint(0);
            var connectedLineEnd = connectedLine.GetEndPoint(1);

            var isBegginingInElement = LineUtils.IsPointInLine(mainLine, connectedLineStart);
            var isEndInElement = LineUtils.IsPointInLine(mainLine, connectedLineEnd);

            if (isBegginingInElement && isEndInElement)
            {
                return false;
            }
            else if (isBegginingInElement || isEndInElement)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A location curve that is not a straight line gives null because of the cast. Elements
        /// without a location curve go through their host, and null is returned when no host is
        /// found.
        /// </summary>
        public static Line GetElementLocationLine(Element element)
        {
            if (element.Location is LocationCurve locationCurve)
            {
                return locationCurve.Curve as Line;
            }
            else
            {
                var host = ElementHost.GetObjectHost(element, false, false);
                if (host == null)
                {
                    return null;
                }
                return host.GetLocationLine();
            }
        }

        
        /// <summary>
        /// Projects each endpoint of line onto mainLine and takes the smaller distance from line to
        /// those projections.
        /// </summary>
        private double GetDistance(Line mainLine, Line line)
        {
            var start = ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(0));
            var end = ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(1));
            return Math.Min(line.Distance(start), line.Distance(end));
        }

        /// <summary>
        /// The touching end is the other line's end lying on mainLine, with index 1 as the default.
        /// The connection point is that end projected onto the host's length curve. The test line
        /// starts 1% of the way from there toward the host center and ends at the other line's far
        /// end. Example: point (10,0,0) and center (0,0,0) give a start of (9.9,0,0). The side
        /// plane normal of that line is returned with the connection point as its start.
        /// </summary>
        private VectorWithStart GetSideOfConnection(Line mainLine, Line otherLine, ElementHost elementHost)
        {
            var touchingIndex = LineUtils.IsPointInLine(mainLine, otherLine.GetEndPoint(0)) ? 0 : 1;
            var otherIndex = 1 - touchingIndex;

            var connectionPoint = ProjectionUtils
                .GetPointProjected(elementHost.LengthCurve, otherLine.GetEndPoint(touchingIndex));

            var connectionLine = Line.CreateBound(
                connectionPoint + (elementHost.Center - connectionPoint) * 0.01,
                otherLine.GetEndPoint(otherIndex));

            return new VectorWithStart(
                elementHost.GetSidePlane(connectionLine).Normal,
                connectionPoint);
        }

        /// <summary>
        /// Gathers candidates per category within the search distance and passes them through
        /// IntersectionsFinder with the settings.
        /// </summary>
        private IEnumerable<Element> GetAroundElements(
            ConnTypeSettings settings)
        {
            var arounds = IntersectionsFinder.GetAroundElements(
                settings.Categories.SelectMany(
                    category => _elementHost.GetAroundElements(
                        category, settings.MaximalSearchingDistance)),
                _elementHost.CurrentProjectDocument,
                settings);

            // When every category is OST_Parts, it keeps only parts that are not split, not
            // excluded and share the host part's material.
            if (settings.Categories.All(c => c == BuiltInCategory.OST_Parts))
            {
                var partMaterial = (_elementHost.Element.Instance as Part).GetPartMaterial();
                    
                arounds = arounds.Where(
                    x => !(x as Part).IsPartSplit() && 
                        !(x as Part).IsPartExcluded() && 
                        partMaterial.IsMaterialsEqual((x as Part).GetPartMaterial()));
            }

            // Framing hosts additionally drop zero-volume candidates.
            if (_elementHost is StructuralFramingHost)
            {
                return arounds.Where(x => x.IsNonZeroVolume());
            }

            return arounds;
        }

        /// <summary>
        /// End 0 maps to Start and any other index to End. The stored direction is the curve vector
        /// from that end, negated.
        /// </summary>
        private EndConnectionData GetEndConnectionData(
              int connectedEnd, 
              long connectToElement, 
              XYZ searchDirection,
              Line mainElementLocationLineForConnectionAnalysis)
        {
            return new EndConnectionData
            {
                ConnectToElementId = connectToElement,
                SearchingDirection = searchDirection,
                ConnectedEndIndex = connectedEnd,
                ConnectionEnd = connectedEnd == 0 ? 
                    LayoutDirection.Start : 
                    LayoutDirection.End,
                DirectionFromIntersectionToConnectedElement = 
                    VectorUtils.GetVectorOfCurveFromEndPoint(
                        mainElementLocationLineForConnectionAnalysis, 
                        connectedEnd)
                        .Negate(),
            };
        }

        /// <summary>
        /// Order matters, because each checker wraps ones created before it. Point-based hosts that
        /// are not columns then swap in an end-based L checker and column T-butt wrappers built on
        /// the X-axis direction. The L start/end variants and _tConnection keep the L checker
        /// created above. The start and end T-butt fields wrap the already replaced
        /// _tButtConnection.
        /// </summary>
        private void Initialize()
        {
            _endConnection = new EndConnectionChecker();
            _endConnectionStart = new EndConnectionStartEndChecker(_endConnection, 0);
            _endConnectionEnd = new EndConnectionStartEndChecker(_endConnection, 1);
            _lButtConnection = new LButtConnectionChecker(_endConnection, _elementHost);
            _lButtStartConnection = new LButtStartEndChecker(_lButtConnection, 0);
            _lButtEndConnection = new LButtStartEndChecker(_lButtConnection, 1);
            _lConnection = new LConnectionChecker(_lButtConnection, _endConnection, _elementHost);
            _lConnectionStart = new EndConnectionLConnectionChecker(_lConnection, 0);
            _lConnectionEnd = new EndConnectionLConnectionChecker(_lConnection, 1);
            _tConnection = new TConnectionChecker(_lConnection);
            _tButtConnection = new TButtConnectionChecker(_tConnection, _lButtConnection, _endConnection);
            _tButtStartConnection = new TButtStartEndChecker(_tButtConnection, 0);
            _tButtEndConnection = new TButtStartEndChecker(_tButtConnection, 1);

            _emptyConnection = new EmptyConnectionChecker();

            if (_elementHost is PointBasedHost &&
                !(_elementHost is StrColumnHost))
            {
                var axisDirection = _elementHost.GetDimensionLine(_xAxisSettings.Location).Direction;

                _lConnection = new EndLConnectionChecker(_endConnection, _elementHost);
                _tButtConnection = new ColumnTButtConnectionChecker(axisDirection, _tButtConnection);
                _tButtStartConnection = new ColumnTButtConnectionChecker(axisDirection, _tButtConnection);
                _tButtEndConnection = new ColumnTButtConnectionChecker(axisDirection, _tButtConnection);
            }
        }
        #endregion Private Methods
    }
}
