/*
 * Finds which walls meet a given wall and how. Revit's location-curve join data is tried first,
 * with geometric proximity as the fallback. Nearby candidates come from GetNearWallsByBbox, a
 * bounding-box query widened by GetAllowedOffset and filtered to allowed wall types. Each
 * candidate is checked against WallCoreConnectionUtilities rules and then
 * ConnectingByEndsCallOnlyPrechecked, which calls a pair Continuous when each wall lists the other
 * at one of its ends and TJoin when only one does. GetTTypeConnectionsFromWall turns T-joined and
 * unjoined abutting walls into WallAndInteger records, and CombineCrossTTypeJoins marks records
 * whose core curves intersect as cross joins. Most methods swallow exceptions and return null,
 * empty or partial results instead of throwing.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CompoundStructureExtensions.Utilities; 
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.BID.WallJoins.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using WallConnectionType = EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class WallConnectionUtilities
    {
        /// <summary>
        /// Passes a fixed verticalStudB of 0.03 to the rule checks and keeps only the wall,
        /// discarding the direction vector.
        /// </summary>
        public static Wall GetConnectingWall(Wall wall, int wallEndNr)
        {
            Wall connectingWall;
            GetVectorOfConnectingWall(wall, wallEndNr, 0.03, out connectingWall);
            return connectingWall;
        }

        /// <summary>
        /// Returns a vector along the connecting wall's location line, from the end at the join
        /// toward its other end, and outputs that wall. Walls that Revit lists at the given end are
        /// tried first. If none yields a vector, nearby unjoined walls are searched geometrically.
        /// Returns null when nothing matches or an exception was swallowed.
        /// </summary>
        public static XYZ GetVectorOfConnectingWall(Wall wall, int wallEndNr, double verticalStudB, out Wall connectingWall)
        {
            XYZ vector = null;
            connectingWall = null;
            try
            {
                // These are the elements joined at end wallEndNr (0 or 1) of this wall's location
                // curve, and they may include the wall itself.
                var ids = wall.GetLocationCurve().get_ElementsAtJoin(wallEndNr);
                foreach (Element id in ids)
                {
                    if (id.Id != wall.Id)
                    {
                        // This is set before the checks below, so a caller can receive a wall here
                        // together with a null vector.
                        connectingWall = id as Wall;
                        if (connectingWall != null)
                        {
                            int mainWallEnd = 0;
                            if (WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, connectingWall, verticalStudB))
                            {
                                EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType wtc;
                                Wall conn, connTo;
                                // mainWallEnd receives the connecting wall's end at which this
                                // wall is listed. It stays -1 when the connecting wall does not
                                // list this wall at either end.
                                ConnectingByEndsCallOnlyPrechecked(wall, connectingWall, out wallEndNr, out mainWallEnd, out wtc, out conn, out connTo);
                                if (mainWallEnd >= 0)
                                {
                                    // The other end of a two-ended curve: 0 gives 1, and 1 gives
                                    // 0.
                                    var secondaryWallEndNr = (mainWallEnd + 1) % 2;
                                    var connectingCilName = connectingWall.GetLocationCurveCurve();
                                    // For example, if the join is at end 1, the vector points from
                                    // endpoint 1 to endpoint 0 of the connecting wall's line.
                                    vector = VectorUtils.GetVector(connectingCilName.GetEndPoint(mainWallEnd), connectingCilName.GetEndPoint(secondaryWallEndNr));
                                }
                            }
                        }
                    }
                }

                // Fallback for a neighbour that the wall end touches without a Revit join.
                if (vector == null)
                {
                    try
                    {
                        //нашли стены по соседству
                        //убедились, что текущий эндпоинт внутри рассматриваемой стены
                        var currentCil = wall.GetLocationCurveCurve();
                        var sideWallOffset = GetAllowedOffset(wall);
                        var nearWalls = GetNearWallsByBbox(wall.Document, wall, sideWallOffset);

                        foreach (var wallID in nearWalls)
                        {
                            var pretenderWall = wallID as Wall;
                            
                            if (pretenderWall != null && pretenderWall.Id != wall.Id)
                            {
                                EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType wtc;
                                int wall0End = 0, wall1End = 0;
                                // Only pairs that pass the rules and are not joined by ends are
                                // examined here.
                                if (WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, pretenderWall, verticalStudB) &&
                                    ConnectingByEndsCallOnlyPrechecked(wall, pretenderWall, out wall0End, out wall1End, out wtc, out Wall connector, out Wall connectsTo) == false)
                                {
                                    var pretenderWallCil = pretenderWall.GetLocationCurveCurve();
                                    // The plane passes through the neighbour's start point with
                                    // the neighbour's wall normal. The intersection is computed
                                    // against the line through this wall's two endpoints.
                                    var intersectPoint = PlaneUtils.NewPlane(VectorUtils.GetWallNormal(pretenderWall), pretenderWallCil.GetEndPoint(0))
                                        .LinePlaneIntersection(currentCil.GetEndPoint(0),
                                            currentCil.GetEndPoint(1));

                                    // Rejects crossings that fall outside this wall's own location
                                    // curve.
                                    if (intersectPoint != null && currentCil.IsPointOnCurve(intersectPoint))
                                    {
                                        double distance;
                                        // Picks the neighbour end nearer the crossing. For
                                        // example, with neighbour ends at 0 and 10 along its line
                                        // and a crossing at 0.2, end 0 is picked with distance
                                        // 0.2.
                                        if (pretenderWallCil.GetEndPoint(0).DistanceTo(intersectPoint) <
                                            pretenderWallCil.GetEndPoint(1).DistanceTo(intersectPoint))
                                        {
                                            distance = pretenderWallCil.GetEndPoint(0).DistanceTo(intersectPoint);
                                            wall0End = 0;
                                        }
                                        else
                                        {
                                            distance = pretenderWallCil.GetEndPoint(1).DistanceTo(intersectPoint);
                                            wall0End = 1;
                                        }

                                        // Both the neighbour's nearer end and this wall's chosen
                                        // end must lie within the offset of the crossing. For
                                        // example, a width of 0.5 gives an offset of 0.333333, so
                                        // distances of 0.2 and 0.1 pass.
                                        if ((distance.IsLessOrEqual(sideWallOffset) &&
                                            !currentCil.GetEndPoint(wallEndNr).DistanceTo(intersectPoint).IsMoreAndNotEqual(sideWallOffset)))
                                        {
                                            connectingWall = pretenderWall;
                                            // Direction from the neighbour's end near the crossing
                                            // toward its far end, matching the first pass.
                                            vector = VectorUtils.GetVector(pretenderWallCil.GetEndPoint(wall0End), pretenderWallCil.GetEndPoint((wall0End + 1)%2));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return vector;
        }

        /// <summary>
        /// Half the wall thickness plus a fixed margin. For example, a width of 0.5 gives 0.25 +
        /// 0.083333 = 0.333333.
        /// </summary>
        public static double GetAllowedOffset(Wall wall)
        {
            const double allowedOffset = 0.083333;
            return wall.Width / 2.0 + allowedOffset;
        }

        /// <summary>
        /// Minimum distance from a wall end at which an unjoined crossing still counts as mid-wall
        /// rather than a corner. In the wood tool this is half the thinner wall, so widths 0.5 and
        /// 0.3 give 0.15. Otherwise it is GetAllowedOffset of the main wall.
        /// </summary>
        public static double GetAllowedOffsetForNotConnectedLJoin(Wall mainWall, Wall otherWall)
        {
            if (GLOBAL_STATE.IsWoodTool())
            {
                return DoubleUtilities.GetMin(mainWall.Width / 2.0, otherWall.Width / 2.0);
            }
            return GetAllowedOffset(mainWall);
        }

        /// <summary>
        /// Collects the T connections of the parent host wall. When the direct host is a merged
        /// Part, it appends those of every other merged parent wall. Records are concatenated and
        /// duplicates are not removed.
        /// </summary>
        public static List<WallAndInteger> GetTTypeConnectionsFromWall(FramingHost frameHost, double verticalStudB)
        {
            List<WallAndInteger> tTypeConnections = GetTTypeConnectionsFromWall(frameHost.Document, frameHost.ParentHost as Wall, verticalStudB);
            var directHost = frameHost.DirectFrameHost as Part;
            if (directHost != null && frameHost.ParentHost is Wall && PartUtils.IsMergedPart(directHost))
            {
                foreach (var mergedParent in frameHost.GetMergedParentHostsWithoutMain())
                {
                    tTypeConnections.AddRange(GetTTypeConnectionsFromWall(frameHost.Document, mergedParent as Wall, verticalStudB));
                }
            }
            return tTypeConnections;
        }

        /// <summary>
        /// Finds neighbours whose end butts into the side of this wall. A Revit T join where the
        /// neighbour is the connector and this wall is connectsTo gives a TJoin record. An unjoined
        /// neighbour whose line meets this wall away from its ends gives a Dependent record. Any
        /// failure returns what was collected up to that point.
        /// </summary>
        public static List<WallAndInteger> GetTTypeConnectionsFromWall(Document doc, Wall wall, double verticalStudB)
        {
            List<WallAndInteger> wallsWithInteger = new List<WallAndInteger>();
            try
            {
                var currentCil = wall.GetLocationCurveCurve();
                var sideWallOffset = GetAllowedOffset(wall);
                var nearWalls = GetNearWallsByBbox(doc, wall, sideWallOffset);

                foreach (var wallID in nearWalls)
                {
                    var pretenderWall = wallID as Wall;
                    if (pretenderWall != null)
                    {
                        EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType wtc;
                        int wallEndAtJoin = 0; int currentWallEndAtJoin = 0;
                        // Both the core rules and the neighbour's own permission for disconnected
                        // T joins must pass before any join or geometry test.
                        if (WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, pretenderWall, verticalStudB) &&
                            pretenderWall.IsDisconnectedTJoinAllowed())
                        {
                            // With the T validity check applied, a T join whose end lies too near
                            // an end of the wall it meets returns false and falls through to the
                            // geometric test.
                            if (ConnectingByEndsCallOnlyPrechecked(wall, pretenderWall, out wallEndAtJoin, out currentWallEndAtJoin, out wtc,
                                out _, out var connectsTo, true))
                            {
                                // Only the orientation where this wall is the one met is recorded.
                                // In that case currentWallEndAtJoin holds the neighbour's joined
                                // end.
                                if (wtc == EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.TJoin && connectsTo.Id == wall.Id)
                                {
                                    wallsWithInteger.Add(new WallAndInteger(pretenderWall, wall, WallConnectionType.TJoin, 
                                        WallJoinType.F, WallJoinType.F, WallJoinType.F, currentWallEndAtJoin, wallEndAtJoin));
                                }
                                // Any pair joined by ends is excluded from the geometric test,
                                // whether or not it was recorded.
                                continue;
                            }
                            var pretenderWallCil  = pretenderWall.GetLocationCurveCurve();
                            var intersectPoint = PlaneUtils.NewPlane(VectorUtils.GetWallNormal(pretenderWall), pretenderWallCil.GetEndPoint(0))
                                    .LinePlaneIntersection(currentCil.GetEndPoint(0),
                                        currentCil.GetEndPoint(1));
                            //убедились, что конец текущей стены примыкает к боковой грани соседней
                            if (intersectPoint != null && currentCil.IsPointOnCurve(intersectPoint) &&
                                WallCoreConnectionUtilities.IsConnectedWallsHeightsValid(wall, pretenderWall))
                            {
                                // currentWallEndAtJoin is reused for the neighbour's end nearer
                                // the crossing.
                                double distance;
                                if (pretenderWallCil.GetEndPoint(0).DistanceTo(intersectPoint) <
                                    pretenderWallCil.GetEndPoint(1).DistanceTo(intersectPoint))
                                {
                                    distance = pretenderWallCil.GetEndPoint(0).DistanceTo(intersectPoint);
                                    currentWallEndAtJoin = 0;
                                }
                                else
                                {
                                    distance = pretenderWallCil.GetEndPoint(1).DistanceTo(intersectPoint);
                                    currentWallEndAtJoin = 1;
                                }

                                // The crossing must be near a neighbour end but strictly farther
                                // than the L-join offset from both ends of this wall. For example,
                                // with widths of 0.5, a crossing 4 and 6 from this wall's ends is
                                // Dependent. A crossing 0.2 from an end is treated as a corner,
                                // because 0.2 does not exceed the 0.25 wood-tool limit.
                                if ((distance.IsLessOrEqual(sideWallOffset) &&
                                   (currentCil.GetEndPoint(0).DistanceTo(intersectPoint).IsMoreAndNotEqual(GetAllowedOffsetForNotConnectedLJoin(wall, pretenderWall))) &&
                                    (currentCil.GetEndPoint(1).DistanceTo(intersectPoint).IsMoreAndNotEqual(GetAllowedOffsetForNotConnectedLJoin(wall, pretenderWall)))))
                                {
                                    wallsWithInteger.Add(new WallAndInteger(pretenderWall, wall, WallConnectionType.Dependent,
                                        WallJoinType.F, WallJoinType.F, WallJoinType.F, currentWallEndAtJoin, wallEndAtJoin));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return wallsWithInteger;
        }

        /// <summary>
        /// Returns wall instances of allowed types whose bounding boxes touch this wall's box. The
        /// box is widened sideways at the start point by allowedOffset and lengthened 0.001 past
        /// each end. The result can include the wall itself. An exception in the type filter is
        /// swallowed and the collected list is still returned, while any other failure returns an
        /// empty list.
        /// </summary>
        public static System.Collections.Generic.IList<Element> GetNearWallsByBbox(Document doc, Wall wall, double allowedOffset)
        {
            try
            {
                var outline = BoundingBoxUtils.GetOutline(wall.get_BoundingBox(null));
                var cil = wall.GetLocationCurveCurve();
                // The sideways widening is added only at the start point. The wall's own bounding
                // box already spans its length.
                outline.AddPoint(cil.GetEndPoint(0) + VectorUtils.GetWallNormal(wall) * allowedOffset);
                outline.AddPoint(cil.GetEndPoint(0) + VectorUtils.GetWallNormal(wall).Negate() * allowedOffset);
                // Small margins beyond both ends catch walls that only touch an end.
                outline.AddPoint(cil.GetEndPoint(0) + VectorUtils.GetVectorOfCurve(cil).Negate() * 0.001);
                outline.AddPoint(cil.GetEndPoint(1) + VectorUtils.GetVectorOfCurve(cil) * 0.001);

                var bbfilter = new BoundingBoxIntersectsFilter(outline);
                var wallCollector = new FilteredElementCollector(doc);
                List<Element> wallList = wallCollector.OfCategory(BuiltInCategory.OST_Walls)
                            .WhereElementIsNotElementType().WherePasses(bbfilter).ToList();
                try
                {
                    // Elements that are not Wall instances are removed together with disallowed
                    // types.
                    Func<Element, bool> allowed = e =>
                    {
                        var wallItem = e as Wall;
                        return wallItem != null && FrameHostTypesMegaConfig.IsWallTypeAllowed(wallItem.WallType);
                    };

                    wallList.RemoveAll(x => !allowed(x));
                }
                catch
                {
                }
                return wallList;
            }
            catch
            {
            }
            return new List<Element>();
        }

        /// <summary>
        /// Builds a TJoinCrossMember from each record's Wall0 core layer curve. It pairs each
        /// member with the first later member it intersects, marks that record as a cross join
        /// holding both members, and records both indexes. A member already taken as a later
        /// partner is not output on its own. For example, with records A, B and C where A crosses
        /// B, the result is A as a cross join, then C. Null input gives an empty list.
        /// </summary>
        public static List<WallAndInteger> CombineCrossTTypeJoins(List<WallAndInteger> tTypeJoins)
        {
            List<WallAndInteger> wallsWithIntegerCorrected = new List<WallAndInteger>();
            try
            {
                if (tTypeJoins != null)
                {
                    List<TJoinCrossMember> linesOfCrossWalls = new List<TJoinCrossMember>();
                    foreach (WallAndInteger dps in tTypeJoins)
                    {
                        var coreLayerCurve = HostObjectProfileUtilities.GetCoreLayerCurve(dps.Wall0, out var offsetValue);
                        linesOfCrossWalls.Add(new TJoinCrossMember(offsetValue, coreLayerCurve, dps));
                    }

                    List<int> TJoinIntersectedIndexes = new List<int>();

                    for (int i = 0; i < linesOfCrossWalls.Count; i++)
                    {

                        for (int j = i + 1; j < linesOfCrossWalls.Count; j++)
                        {
                            if (linesOfCrossWalls[i].IsIntersecting(linesOfCrossWalls[j]))
                            {
                                linesOfCrossWalls[i].Info.IsCrossJoin = true;
                                linesOfCrossWalls[i].Info.CrossJoins = new List<TJoinCrossMember>{linesOfCrossWalls[i],linesOfCrossWalls[j]};
                                TJoinIntersectedIndexes.Add(i);
                                TJoinIntersectedIndexes.Add(j);
                                wallsWithIntegerCorrected.Add(linesOfCrossWalls[i].Info);
                                // Only the first intersecting partner is used for member i.
                                break;
                            }
                        }

                        // Skips records already added above or consumed as another member's
                        // partner.
                        if (!TJoinIntersectedIndexes.Contains(i))
                        {
                            wallsWithIntegerCorrected.Add(linesOfCrossWalls[i].Info);
                        }
                    }
                }
            }
            catch
            {
            }
            return wallsWithIntegerCorrected;
        }

        /// <summary>
        /// Per-candidate result gathered by the list overload before one candidate is chosen.
        /// Connector and ConnectsTo stay null for Continuous entries.
        /// </summary>
        public class WalConnectionTempInfo
        {
            public Autodesk.Revit.DB.Wall Connector;
            public Autodesk.Revit.DB.Wall ConnectsTo;
            public int Wall0End;
            public int Wall1End;
            public Autodesk.Revit.DB.Wall NeighbourWall;
            public EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType Wtc {  get; set; }
        }

        /// <summary>
        /// Classifies two walls by Revit end joins. When each wall lists the other at an end, the
        /// pair is Continuous and connector is null. When only one does, it is a TJoin and that
        /// wall is the connector. If both ends list the other wall, end 1 is reported. With
        /// applyTJoinValidCheck, a failing T returns false with the connector cleared but wtc and
        /// the end numbers still set. Unjoined walls return false with ends of -1.
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Wall wall0, Wall wall1, out int wall0End, out int wall1End, out WallConnectionType wtc, out Wall connector, out Wall connectsTo, bool applyTJoinValidCheck = false)
        {
            connector = null;
            connectsTo = null;
            // These defaults are what callers see when the walls are not joined.
            wtc = WallConnectionType.Continuous;
            wall0End = -1;
            wall1End = -1;
            LocationCurve lc0 = wall0.Location as LocationCurve;
            LocationCurve lc1 = wall1.Location as LocationCurve;
            bool connected_0_to_1 = false;
            bool connected_1_to_0 = false;
            for (int i = 0; i < 2; i++)
            {
                ElementArray joins = lc0.get_ElementsAtJoin(i);
                foreach (Element j in joins)
                {
                    if (j.Id == wall1.Id)
                    {
                        wall0End = i;
                        connected_0_to_1 = true;
                        break;
                    }
                }
            }
            for (int i = 0; i < 2; i++)
            {
                foreach (Element j in lc1.get_ElementsAtJoin(i))
                {
                    if (j.Id == wall0.Id)
                    {
                        wall1End = i;
                        connected_1_to_0 = true;
                        break;
                    }
                }
            }
            if (connected_0_to_1 && connected_1_to_0)
            {
                wtc = WallConnectionType.Continuous;
                return true;
            }
            if ((connected_0_to_1 || connected_1_to_0))
            {
                wtc = WallConnectionType.TJoin;
                if (connected_0_to_1)
                {
                    connector = wall0;
                    connectsTo = wall1;
                }
                else
                {
                    connector = wall1;
                    connectsTo = wall0;
                }

                if (applyTJoinValidCheck && !IsTJoinValidEndToEndConnection(connectsTo, connector))
                {
                    connector = null;
                    connectsTo = null;
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Projects both location curves onto the z = 0 plane. It takes the first connector
        /// endpoint lying on the projected connectsTo curve, preferring endpoint 0, and requires
        /// that endpoint to be at least the connector's width from the nearer connectsTo end. For
        /// example, with connectsTo from 0 to 10 and width 0.5, an end at 3 gives min(3, 7) = 3,
        /// which is valid. An end at 0.2 is invalid. If neither endpoint lies on the curve, the
        /// result is false.
        /// </summary>
        private static bool IsTJoinValidEndToEndConnection(Wall connectsTo, Wall connector)
        {
            Plane groundPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            var connectsToCurveProj = connectsTo.GetLocationCurveCurve().CurveProjectionOnPlane(groundPlane);
            var connectorCurveProj = connector.GetLocationCurveCurve().CurveProjectionOnPlane(groundPlane);

            bool p0OnCurve = connectsToCurveProj.IsPointOnCurve(connectorCurveProj.GetEndPoint(0));
            bool p1OnCurve = connectsToCurveProj.IsPointOnCurve(connectorCurveProj.GetEndPoint(1));
            if (p0OnCurve || p1OnCurve)
            {
                double minDist;
                if (p0OnCurve)
                {
                    minDist = DoubleUtilities.GetMin(connectorCurveProj.GetEndPoint(0).DistanceTo(connectsToCurveProj.GetEndPoint(0)),
                        connectorCurveProj.GetEndPoint(0).DistanceTo(connectsToCurveProj.GetEndPoint(1)));
                }
                else
                {
                    minDist = DoubleUtilities.GetMin(connectorCurveProj.GetEndPoint(1).DistanceTo(connectsToCurveProj.GetEndPoint(0)),
                        connectorCurveProj.GetEndPoint(1).DistanceTo(connectsToCurveProj.GetEndPoint(1)));
                }
                return DoubleUtilities.IsMoreOrEqual(minDist, connector.Width);
            }
            return false;
        }

        /// <summary>
        /// Applies the pairwise classification to each pretender and keeps only candidates whose
        /// wall0 end equals neededWallEndNr. One candidate is returned as is. Two perpendicular
        /// candidates with different directions give a forced TJoin with wall0 as connector.
        /// Otherwise the first perpendicular candidate is chosen, or else the first candidate.
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Wall wall0, List<Wall> wallPretenders, int neededWallEndNr, out int wall0End, out int wall1End, out WallConnectionType wtc, out Wall connector, out Wall connectsTo, out Wall neighbourWall, bool applyTJoinValidCheck = false)
        {
            List<WalConnectionTempInfo> tempInfo = new List<WalConnectionTempInfo>();
            connector = null;
            connectsTo = null;
            wtc = WallConnectionType.Continuous;
            wall0End = -1;
            wall1End = -1;
            neighbourWall = null;
            foreach (var wallPretender in wallPretenders)
            {
                LocationCurve lc0 = wall0.Location as LocationCurve;
                LocationCurve lc1 = wallPretender.Location as LocationCurve;
                bool connected_0_to_1 = false;
                bool connected_1_to_0 = false;
                for (int i = 0; i < 2; i++)
                {
                    ElementArray joins = lc0.get_ElementsAtJoin(i);
                    foreach (Element j in joins)
                    {
                        if (j.Id == wallPretender.Id)
                        {
                            // wall0End and wall1End are not reset between pretenders, so a
                            // pretender joined at only one side keeps the other value from an
                            // earlier pretender.
                            wall0End = i;
                            connected_0_to_1 = true;
                            break;
                        }
                    }
                }
                for (int i = 0; i < 2; i++)
                {
                    foreach (Element j in lc1.get_ElementsAtJoin(i))
                    {
                        if (j.Id == wall0.Id)
                        {
                            wall1End = i;
                            connected_1_to_0 = true;
                            break;
                        }
                    }
                }
                if (connected_0_to_1 && connected_1_to_0)
                {
                    wtc = WallConnectionType.Continuous;
                    tempInfo.Add(new WalConnectionTempInfo()
                    { Wall0End = wall0End, Wall1End = wall1End, Wtc = wtc, NeighbourWall = wallPretender });
                }
                else if ((connected_0_to_1 || connected_1_to_0))
                {
                    wtc = WallConnectionType.TJoin;
                    int realWall0End;
                    if (connected_0_to_1)
                    {
                        connector = wall0;
                        connectsTo = wallPretender;
                        realWall0End = wall0End;
                    }
                    else
                    {
                        connector = wallPretender;
                        connectsTo = wall0;
                        // When the pretender is the connector, wall0 has no joined end. The -1
                        // here drops the entry at the filter below unless neededWallEndNr is -1.
                        realWall0End = -1;
                    }

                    if (applyTJoinValidCheck)
                    {
                        if (IsTJoinValidEndToEndConnection(connectsTo, connector))
                        {
                            tempInfo.Add(new WalConnectionTempInfo() 
                            { Wall0End = realWall0End, Wall1End = wall1End, Wtc = wtc, Connector = connector, ConnectsTo = connectsTo, NeighbourWall = wallPretender });
                        }
                    }
                    else
                    {
                        tempInfo.Add(new WalConnectionTempInfo()
                        { Wall0End = realWall0End, Wall1End = wall1End, Wtc = wtc, Connector = connector, ConnectsTo = connectsTo, NeighbourWall = wallPretender });
                    }
                }
            }

            // Keeps only connections at the requested end of wall0.
            tempInfo = tempInfo.Where(x => x.Wall0End == neededWallEndNr).ToList();

            if (tempInfo.Any())
            {
                if (tempInfo.Count == 1)
                {
                    wall0End = tempInfo[0].Wall0End;
                    wall1End = tempInfo[0].Wall1End;
                    wtc = tempInfo[0].Wtc;
                    connector = tempInfo[0].Connector;
                    connectsTo = tempInfo[0].ConnectsTo;
                    neighbourWall = tempInfo[0].NeighbourWall;
                    return true;
                }

                var currentLcVec = wall0.GetVectorOfElementLocationCurve();
                // Two neighbours perpendicular to wall0 but with unequal direction vectors at the
                // same end. The first one is taken, and a TJoin with wall0 as connector is
                // reported even if its entry was Continuous.
                if (tempInfo.Count == 2 &&
                    currentLcVec.IsVectorsPerpendicular(tempInfo[0].NeighbourWall.GetVectorOfElementLocationCurve()) &&
                    currentLcVec.IsVectorsPerpendicular(tempInfo[1].NeighbourWall.GetVectorOfElementLocationCurve()) &&
                    !tempInfo[0].NeighbourWall.GetVectorOfElementLocationCurve().IsVectorsEqual(tempInfo[1].NeighbourWall.
                        GetVectorOfElementLocationCurve()))
                {
                    var connectedWithPerpendic = tempInfo.FirstOrDefault(x => 
                        currentLcVec.IsVectorsPerpendicular(x.NeighbourWall.GetVectorOfElementLocationCurve()));
                    wall0End = connectedWithPerpendic.Wall0End;
                    wall1End = connectedWithPerpendic.Wall1End;
                    wtc = WallConnectionType.TJoin;
                    connector = wall0;
                    connectsTo = connectedWithPerpendic.NeighbourWall;
                    neighbourWall = connectedWithPerpendic.NeighbourWall;
                    return true;
                }

                // For any other mix, a neighbour perpendicular to wall0 is preferred over the
                // first entry.
                var wallTempWallJoin = tempInfo.FirstOrDefault(x => currentLcVec
                    .IsVectorsPerpendicular(x.NeighbourWall.GetVectorOfElementLocationCurve()));
                if (wallTempWallJoin == null)
                {
                    wallTempWallJoin = tempInfo.FirstOrDefault();
                }
                wall0End = wallTempWallJoin.Wall0End;
                wall1End = wallTempWallJoin.Wall1End;
                wtc = wallTempWallJoin.Wtc;
                connector = wallTempWallJoin.Connector;
                connectsTo = wallTempWallJoin.ConnectsTo;
                neighbourWall = wallTempWallJoin.NeighbourWall;
                return true;
            }
            // Returns false when no entry remains. The out values may still hold what the loop
            // assigned for the last joined pretender.
            return false;
        }
    }
}
