/*
 * Decides how one end of a Revit wall joins the walls around it, as L, T, F or FSplitted, and
 * wraps the core-to-core geometry that follows from such a join. GetWallJoinTypeExtendedRefactored
 * gathers nearby walls by bounding box and keeps those passing IsConnectionValidAgainstRules. It
 * first asks whether the end is already connected by ends; walls that are not go through an
 * ordered chain of geometric tests on core layer curves, datum planes, allowed offsets and height
 * overlap. Several tests end in a probe inside a SubTransaction that strips sweeps and reveals and
 * casts an unbound test line against the neighbor. Exceptions are swallowed throughout and become
 * null, false or a NotConnected result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.Extentions.BID.WallJoins;
using EltaTo.Revit.Extentions.BID.WallJoins.Enums;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.UTILS;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// All members are static and keep no state; each call reads the walls' current geometry and
    /// parameters from their document.
    /// </summary>
    public static class WallCoreConnectionUtilities
    {
        #region CoreConnectionGeometryMethods

        /// <summary>
        /// Passes every argument unchanged to the CoreConnectionInfo constructor; any exception it
        /// throws is discarded and null is returned, so callers must check for null rather than
        /// catch.
        /// </summary>
        public static CoreConnectionInfo GetWallCoreStartEndPoint(
            Wall wall, HostObjectProfileInLayer wallsProfile, TotalFrame frame,
            double verticalStudB, double offset = 0, bool validForLenghtenAnalyticalLines = false,
            bool applyOffsets = true)
        {
            try
            {
                return new CoreConnectionInfo(wall, wallsProfile, frame, verticalStudB, offset, validForLenghtenAnalyticalLines, applyOffsets);
            }
            catch
            {
            }

            return null;
        }

        public static XYZ GetWallJoinCoreToCorePoint(
            WallJoinInfo joinInfo, HostObjectProfileInLayer wallsProfile,
            bool is90DegreeConnection, int endPoint,
            out WallJoinInfo.TouchingWallsConnectionInfo infoToConnectingWallsExterior, out XYZ realCoreToCore, out double otherHalfH,
            double offset = 0, double b = 0,
            bool validForLenghtenAnalyticalLines = false,
            bool includeJoinedWallLayersToConnectionCalculation = false)
        {
            // The out values are set before the try block so callers always get defined results
            // (zero half height, an empty connection info, a null real point), even when joinInfo
            // is null or the calculation throws.
            otherHalfH = 0;
    
            infoToConnectingWallsExterior = new WallJoinInfo.TouchingWallsConnectionInfo();
            realCoreToCore = null;
            try
            {
                // A null joinInfo, like a thrown exception, yields a null point; otherwise the
                // point and all out values come from WallJoinInfo.CalculateCoreToCorePoint.
                if (joinInfo != null)
                    return joinInfo.CalculateCoreToCorePoint(wallsProfile, is90DegreeConnection, endPoint, out infoToConnectingWallsExterior, out realCoreToCore, out otherHalfH,
                        offset, b, validForLenghtenAnalyticalLines, includeJoinedWallLayersToConnectionCalculation);
            }
            catch
            {
            }

            return null;
        }
        #endregion CoreConnectionGeometryMethods

        #region JoinMethods

        /// <summary>
        /// Fallback classifier for neighbors not connected to the wall by ends. Each neighbor that
        /// passes the rules is tested in a fixed order (curtain wall pair, plain L, FSplitted, T,
        /// free L), and the first test that matches adds one WallJoinInfo and moves on to the next
        /// neighbor. The collected infos are then reduced to one answer; null means nothing matched
        /// or something threw.
        /// </summary>
        private static WallJoinInfo
            GetWallJoinTypeExtendedFromWallsNotConnectingByEnds( Wall wall, HostObjectProfileInLayer wall0Profile,
                int wallEndNr, double verticalStudB,
                List<Wall> wallsNotConnectingByEnds)
        {
            try
            {
                List<Wall> neighbourWalls = new List<Wall>();

                foreach (Wall neighborWall1  in wallsNotConnectingByEnds)
                {
                    // Skips null entries, the wall itself, and neighbors rejected by the core
                    // thickness, closed-loop or height rules.
                    if (neighborWall1 != null && neighborWall1.Id != wall.Id && IsConnectionValidAgainstRules(wall, neighborWall1, verticalStudB))
                        neighbourWalls.Add(neighborWall1);
                }
                
                List<WallJoinInfo> infos = new List<WallJoinInfo>();
                foreach (Wall neighborWall1 in neighbourWalls)
                {
                    // Only neighbors for which the by-ends check fails are classified here; a
                    // neighbor that does connect by ends adds nothing.
                    if (!WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall, neighborWall1, out var wall0End1,
                        out var wall1End0, out WallConnectionType cType, out var key1, out var key2, false))
                    {
                        // Curtain wall pairs get their own test, which only reports the nearer end
                        // of the neighbor; -1 means no usable end, including when the intersection
                        // lies nearer this wall's other end.
                        if (EltaTo.ElementUtils.HostObjectUtilities.IsCurtainWall(wall) && EltaTo.ElementUtils.HostObjectUtilities.IsCurtainWall(neighborWall1))
                        {
                            try
                            {

                                // This call's return value is always false, so only the out end is
                                // read.
                                IsLTypeJoinNotConnectedCurtainWalls(wall, neighborWall1, wallEndNr, out wall1End0);
                                if (wall1End0 != -1)
                                {
                                    // Which wall may still take a Revit join at its end decides
                                    // the variant. If only the neighbor may, the join is added
                                    // unless the walls meet at 0 or 180 degrees; if only this wall
                                    // may, it is added without the angle check. When both or
                                    // neither may, the pair falls through to the general tests
                                    // below.
                                    if (!Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, wallEndNr) &&
                                        Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(neighborWall1, wall1End0))
                                    {
                                        if (!WallJoinInfo.IsZeroOr180DegreeConnection(wall, neighborWall1, wall0End1, wall1End0))
                                        {
                                            infos.Add(new WallJoinInfo(wall, neighborWall1,
                                                WallConnectionType.EndPointNearEndPoint, WallJoinType.L, WallJoinType.F, WallJoinType.L, wallEndNr,
                                                wall1End0));
                                            continue;
                                        }
                                    }

                                    if (Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, wallEndNr) &&
                                        !Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(neighborWall1, wall1End0))
                                    {
                                        infos.Add(new WallJoinInfo(wall, neighborWall1,
                                            WallConnectionType.EndPointNearEndPoint, WallJoinType.L, WallJoinType.L, WallJoinType.F, wallEndNr,
                                            wall1End0));
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        // The tests run in this order and the first match wins; each one
                        // overwrites wall1End0 with its own result for the neighbor's end.
                        if (IsLTypeJoinNotConnectedWalls(wall, neighborWall1, wallEndNr, out wall1End0, wall0Profile))
                        {
                            infos.Add(new WallJoinInfo(wall, neighborWall1,
                                WallConnectionType.EndPointNearEndPoint, WallJoinType.L, WallJoinType.L, WallJoinType.F, wallEndNr,
                                wall1End0));
                            continue;
                        }

                        if (IsFSplittedJoinNotConnectedWalls(wall, neighborWall1, wallEndNr, out wall1End0, wall0Profile))
                        {
                            infos.Add(new WallJoinInfo(wall, neighborWall1,
                                WallConnectionType.EndPointNearEndPoint, WallJoinType.FSplitted, WallJoinType.F, WallJoinType.F,
                                wallEndNr, wall1End0));
                            continue;
                        }

                        // IsTTypeJoinNotConnectedWalls has no end output, so the T entry carries
                        // the -1 that the FSplitted test just left in wall1End0.
                        if (IsTTypeJoinNotConnectedWalls(wall, neighborWall1, wallEndNr))
                        {
                            infos.Add(new WallJoinInfo(wall, neighborWall1,
                                WallConnectionType.EndPointNearMiddle, WallJoinType.T, WallJoinType.F,
                                WallJoinType.T, wallEndNr, wall1End0));
                            continue;
                        }

                        // The free L differs from the plain L above in that the wall end must not
                        // be able to intersect the neighbor; its join types follow the same order
                        // as the curtain branch where only the neighbor may join.
                        if (IsLTypeFreeJoinNotConnectedWalls(wall, neighborWall1, wallEndNr, out wall1End0, wall0Profile))
                        {
                            infos.Add(new WallJoinInfo(wall, neighborWall1,
                                WallConnectionType.EndPointNearEndPoint, WallJoinType.L, WallJoinType.F, WallJoinType.L, wallEndNr,
                                wall1End0));
                        }
                    }
                }

                if (infos.Any())
                {
                    // A single match is returned unchanged.
                    if (infos.Count == 1)
                        return infos[0];

                    // Exactly two matches whose Wall1JoinType is L are merged into one
                    // EndPointNearMiddle T entry against the first match's wall and end; three or
                    // more L matches are not merged.
                    if (infos.Count == 2 && infos[0].Wall1JoinType.IsLJoin() && infos[1].Wall1JoinType.IsLJoin())
                    {
                        return new WallJoinInfo(wall, infos[0].Wall1, WallConnectionType.EndPointNearMiddle, WallJoinType.T,
                            WallJoinType.F, WallJoinType.T, wallEndNr,
                            infos[0].Wall1End);
                    }

                    //preffered join

                    WallJoinInfo preffered = infos.FirstOrDefault(x => x.Wall0JoinType == WallJoinType.L);

                    // With any other mix, the first info whose Wall0JoinType is L wins, otherwise
                    // the first in neighbor order.
                    if (preffered == null)
                        preffered = infos.FirstOrDefault();

                    return preffered;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the join at end wallEndNr and never returns null: when nothing matches or
        /// anything throws, the result is NotConnected with no neighbor, F join types and wallEndNr
        /// for both ends.
        /// </summary>
        public static WallJoinInfo
            GetWallJoinTypeExtendedRefactored(Document doc, Wall wall, HostObjectProfileInLayer wall0Profile,
                int wallEndNr, double verticalStudB)
        {
            try
            {
                // The wall's own allowed offset widens the bounding box search for neighbors.
                var allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall);

                var neighbourWalls = WallConnectionUtilities.GetNearWallsByBbox(doc, wall, allowedOffset);

                List<Wall> notConnectedByEndsWalls = new List<Wall>();
                List<Wall> neighbourWalls1 =  new List<Wall>();
                foreach (Element element in neighbourWalls)
                {
                    // Candidates are nearby elements; only other Wall instances that pass the
                    // rules are kept.
                    if (element is Wall neighborWall1 && neighborWall1.Id != wall.Id &&
                        IsConnectionValidAgainstRules(wall, neighborWall1, verticalStudB))
                        neighbourWalls1.Add(neighborWall1);
                }

                if (neighbourWalls1.Any())
                {

                    // The list overload looks for a connection at wallEndNr among all candidates
                    // and reports ends, connection type and walls; key2 is the neighbor in every
                    // result built below.
                    if (WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall, neighbourWalls1, wallEndNr, out var wallEnd,
                                out var wallEnd1, out var cType, out var wall1, out var key1, out var key2))
                    {
                        // This wall's end lies at the middle of key2: non-parallel walls give an
                        // L, while walls meeting at 0 or 180 degrees give an FSplitted join.
                        if (cType == WallConnectionType.EndPointAtMiddle && wallEnd == wallEndNr)
                        {
                            if (!WallJoinInfo.IsZeroOr180DegreeConnection(wall, key2, wallEnd, wallEnd1))
                            {
                                // IsLTypeJoin chooses between the two orderings of L and F join
                                // types.
                                if (IsLTypeJoin(doc, wall, key2, wallEnd, wall0Profile))
                                    return new WallJoinInfo(wall, key2, cType, WallJoinType.L,
                                        WallJoinType.L, WallJoinType.F, wallEnd, wallEnd1);

                                return new WallJoinInfo(wall, key2, cType, WallJoinType.L,
                                    WallJoinType.F, WallJoinType.L, wallEnd, wallEnd1);
                            }

                            return new WallJoinInfo(wall, key2, cType, WallJoinType.FSplitted,
                                WallJoinType.F, WallJoinType.F, wallEnd, wallEnd1);
                        }

                        // An end-to-end connection whose reported wall1 is this wall itself is
                        // classified as T against key2.
                        if (cType == WallConnectionType.EndPointAtEndPoint && wallEnd == wallEndNr && wall1.Id == wall.Id)
                        {
                            return new WallJoinInfo(wall, key2, cType, WallJoinType.T,
                                WallJoinType.F, WallJoinType.T, wallEnd, wallEnd1);
                        }
                    }
                    else
                    {
                        // Candidates reach the fallback only when no neighbor connects by ends; if
                        // a connection was found but matched neither case above, the fallback gets
                        // an empty list, returns null, and the NotConnected default is used.
                        notConnectedByEndsWalls.AddRange(neighbourWalls1);
                    }
                }

                var joinType = GetWallJoinTypeExtendedFromWallsNotConnectingByEnds(wall, wall0Profile, wallEndNr, verticalStudB, notConnectedByEndsWalls);

                if (joinType != null)
                {
                    return joinType;
                }

            }
            catch
            {
            }

            return new WallJoinInfo(wall, null, WallConnectionType.NotConnected, WallJoinType.F, WallJoinType.F,
                WallJoinType.F, wallEndNr, wallEndNr);
        }
        #endregion  JoinMethods

        #region SingleWallConnectionMethods
        /// <summary>
        /// True only when both walls have a closed core layer loop, both core thicknesses reach
        /// verticalStudB after rounding to five decimals, and the heights overlap. Example: core
        /// 0.1 against stud 0.12 is rejected; with the default verticalStudB of 0 any non-negative
        /// thickness passes. An open core loop on this wall, or any exception, gives false.
        /// </summary>
        public static bool IsConnectionValidAgainstRules(Wall wall, Wall neighboorWall, double verticalStudB = 0)
        {
            try
            {
                double coreThickness = 0;
                bool isCloseLoop = false;
                // The returned curve is not used; only the thickness and closed-loop flag filled
                // by reference matter.
                HostObjectProfileUtilities.GetCoreLayerCurve(wall, ref coreThickness, ref isCloseLoop, true);

                if (isCloseLoop)
                {
                    if (coreThickness.RoundOff(5) < verticalStudB.RoundOff(5))
                        return false;

                    double coreThickness2 = 0;
                    bool isCloseLoop2 = false;
                    HostObjectProfileUtilities.GetCoreLayerCurve(neighboorWall, ref coreThickness2, ref isCloseLoop2, true);
                    
                    if (!isCloseLoop2)
                        return false;

                    if (coreThickness2.RoundOff(5) < verticalStudB.RoundOff(5))
                        return false;

                    return IsConnectedWallsHeightsValid(wall, neighboorWall);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Collinear core curves give false. If the walls do not connect by ends, the disconnected
        /// L test at wall0End decides; if the end meets wall1 at its middle, the self-intersection
        /// probe decides, using the end reported by the connection check rather than wall0End. Any
        /// other connection type gives false.
        /// </summary>
        public static bool IsLTypeJoin(Document doc, Wall wall0, Wall wall1, int wall0End,
            HostObjectProfileInLayer wall0Profile)
        {
            try
            {
                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                if (!CurveUtils.IsCollinearCurves(curve0, curve1) && wall1 != null)
                {
                    int wall1End = 0;

                    if (!WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall0, wall1, out var wallEnd,
                        out wall1End, out WallConnectionType cType, out _, out _))
                        return IsLTypeJoinNotConnectedWalls(wall0, wall1, wall0End, out wall1End, wall0Profile);

                    if (cType == WallConnectionType.EndPointAtMiddle)
                        return IsWallEndIntersectableWithItself(wall0, wall1, curve0, wallEnd, wall0Profile);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Plain L test for disconnected walls: wall0's core curve is intersected with the datum
        /// plane of wall1's location curve, and the point must lie on wall0's core. neededWallEnd
        /// is the wall1 end nearer that point, set even when the method later returns false; -1
        /// means no intersection was evaluated.
        /// </summary>
        private static bool IsLTypeJoinNotConnectedWalls(Wall wall0, Wall wall1,
            int wall0End, out int neededWallEnd, HostObjectProfileInLayer wall0Profile)
        {
            neededWallEnd = -1;
            try
            {
                if (!DisconnectedEndsJoinRules.IsDisconnectedLJoinAllowed(wall0, wall1))
                    return false;

                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                var wall1DatumnPlane = FrameDatumPlane.GetLocationCurveDatumnPlane(wall1);

                if (!CurveUtils.IsCollinearCurves(curve0, curve1))
                {
                    XYZ intersection = wall1DatumnPlane.CurvePlaneIntersection(curve0, true);

                    if (intersection != null && curve0.IsPointOnCurve(intersection) && IsConnectedWallsHeightsValid(wall0, wall1))
                    {
                        double minDistToEnd = 0;

                        // Ties go to end 1. Example: ends 0.2 and 5.0 from the intersection give
                        // neededWallEnd 0 and minDistToEnd 0.2.
                        if (curve1.GetEndPoint(0).DistanceTo(intersection) < curve1.GetEndPoint(1).DistanceTo(intersection))
                        {
                            minDistToEnd = curve1.GetEndPoint(0).DistanceTo(intersection);
                            neededWallEnd = 0;
                        }
                        else
                        {
                            minDistToEnd = curve1.GetEndPoint(1).DistanceTo(intersection);
                            neededWallEnd = 1;
                        }

                        double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall0);
                        double allowedOffsetForNotConnectedLJoin = WallConnectionUtilities.GetAllowedOffsetForNotConnectedLJoin(wall0, wall1);

                        // Two gates: wall1's nearer end must lie within wall0's allowed offset of
                        // the intersection, and wall0's requested end within the disconnected L
                        // offset; passing both hands the decision to the self-intersection probe.
                        if (minDistToEnd.IsLessOrEqual(allowedOffset))
                        {
                            double distanceToEnd0 = curve0.GetEndPoint(wall0End).DistanceTo(intersection);

                            if (distanceToEnd0.IsMoreAndNotEqual(allowedOffsetForNotConnectedLJoin))
                                return false;

                            return IsWallEndIntersectableWithItself(wall0, wall1, curve0, wall0End, wall0Profile);
                        }
                    }
                }

            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// Same geometry as the plain L test but without the disconnected-join rules or offset
        /// limits; it only sets neededWallEnd to the wall1 end nearer the intersection, or back to
        /// -1 when the intersection is nearer wall0's other end.
        /// </summary>
        private static bool IsLTypeJoinNotConnectedCurtainWalls(Wall wall0, Wall wall1,
            int wall0End, out int neededWallEnd)
        {
            neededWallEnd = -1;
            try
            {

                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                var wall1DatumnPlane = FrameDatumPlane.GetLocationCurveDatumnPlane(wall1);

                if (!CurveUtils.IsCollinearCurves(curve0, curve1))
                {
                    XYZ intersection = wall1DatumnPlane.CurvePlaneIntersection(curve0, true);

                    if (intersection != null && curve0.IsPointOnCurve(intersection) && IsConnectedWallsHeightsValid(wall0, wall1))
                    {
                        if (curve1.GetEndPoint(0).DistanceTo(intersection) < curve1.GetEndPoint(1).DistanceTo(intersection))
                        {
                            neededWallEnd = 0;
                        }
                        else
                        {
                            neededWallEnd = 1;
                        }

                        double distanceToEnd0 = curve0.GetEndPoint(wall0End).DistanceTo(intersection);
                        // (wall0End + 1) % 2 maps end 0 to 1 and end 1 to 0.
                        double distanceToEnd1 = curve0.GetEndPoint((wall0End+1)%2).DistanceTo(intersection);

                        if (distanceToEnd0 > distanceToEnd1)
                        {
                            neededWallEnd = -1;
                        }
                    }
                }
            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// Mirrors the plain L test with three differences: it uses wall1's core layer datum plane,
        /// accepts collinear curves when either is an Arc, and requires the intersection to lie on
        /// wall1's core curve. The offsets are swapped too: wall1's nearer end is measured against
        /// the disconnected L offset and wall0's end against wall1's allowed offset.
        /// </summary>
        private static bool IsLTypeFreeJoinNotConnectedWalls(Wall wall0, Wall wall1,
            int wall0End, out int neededWallEnd, HostObjectProfileInLayer wall0Profile)
        {
            neededWallEnd = -1;
            try
            {
                if (!DisconnectedEndsJoinRules.IsDisconnectedLJoinAllowed(wall0, wall1))
                    return false;

                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                var wall1DatumnPlane = FrameDatumPlane.GetCoreLayerDatumnPlane(wall1, curve1);

                if (!CurveUtils.IsCollinearCurves(curve0, curve1) || curve0 is Arc || curve1 is Arc)
                {
                    XYZ intersection = wall1DatumnPlane.CurvePlaneIntersection(curve0, true);

                    if (intersection != null && curve1.IsPointOnCurve(intersection) && IsConnectedWallsHeightsValid(wall0, wall1))
                    {
                        double minDistToEnd = 0;

                        if (curve1.GetEndPoint(0).DistanceTo(intersection) < curve1.GetEndPoint(1).DistanceTo(intersection))
                        {
                            minDistToEnd = curve1.GetEndPoint(0).DistanceTo(intersection);
                            neededWallEnd = 0;
                        }
                        else
                        {
                            minDistToEnd = curve1.GetEndPoint(1).DistanceTo(intersection);
                            neededWallEnd = 1;
                        }
                        
                        double allowedOffsetForNotConnectedLJoin = WallConnectionUtilities.GetAllowedOffsetForNotConnectedLJoin(wall0, wall1);
                        
                        if (minDistToEnd.IsLessOrEqual(allowedOffsetForNotConnectedLJoin))
                        {
                            double distanceToEnd0 = curve0.GetEndPoint(wall0End).DistanceTo(intersection);
                            var allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall1);

                            if (distanceToEnd0.IsMoreAndNotEqual(allowedOffset))
                                return false;

                            // True only when the probe finds the end cannot reach the neighbor,
                            // the opposite outcome from the plain L test.
                            return !IsWallEndIntersectableWithItself(wall0, wall1, curve0, wall0End, wall0Profile);
                        }
                    }
                }

            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// T test: wall1's core curve is intersected with wall0's core layer plane. wall0's
        /// requested end must be within wall1's allowed offset of the point, while the point must
        /// be farther than that offset from both wall1 ends. Example: offset 0.5, wall0 end 0.1
        /// away, wall1 ends 3 and 4 away gives true; a wall1 end 0.4 away gives false.
        /// </summary>
        private static bool IsTTypeJoinNotConnectedWalls(Wall wall0, Wall wall1, int wall0End)
        {
            try
            {
                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                var wall0DatumnPlane = FrameDatumPlane.GetCoreLayerDatumnPlane(wall0, curve0);

                if (!CurveUtils.IsCollinearCurves(curve0, curve1))
                {
                    XYZ intersection = wall0DatumnPlane.CurvePlaneIntersection(curve1, true);

                    if (intersection != null && curve1.IsPointOnCurve(intersection) && IsConnectedWallsHeightsValid(wall0, wall1))
                    {
                        double distanceToEnd0 = curve0.GetEndPoint(wall0End).DistanceTo(intersection);
                        double allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall1);

                        if (distanceToEnd0.IsLessOrEqual(allowedOffset))
                        {
                            double minDistToEnd = Math.Min(curve1.GetEndPoint(0).DistanceTo(intersection), curve1.GetEndPoint(1).DistanceTo(intersection));

                            if (minDistToEnd.IsLessOrEqual(allowedOffset))
                            {
                                return false;
                            }
                            
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// Collinear walls only: the wall1 end nearest wall0's requested end must coincide with it,
        /// in distance and along wall0's normal, as judged by IsDoublesEqual, and the heights must
        /// overlap. neededWallEnd becomes that wall1 end and stays -1 otherwise.
        /// </summary>
        private static bool IsFSplittedJoinNotConnectedWalls(Wall wall0, Wall wall1,
            int wall0End, out int neededWallEnd, HostObjectProfileInLayer wall0Profile)
        {
            neededWallEnd = -1;
            try
            {
                Curve curve0 = wall0.GetCoreLayerCurve();
                Curve curve1 = wall1.GetCoreLayerCurve();

                if (CurveUtils.IsCollinearCurves(curve0, curve1))
                {
                    XYZ referencePoint = curve0.GetEndPoint(wall0End);
                    XYZ point0 = curve1.GetEndPoint(0);
                    XYZ point1 = curve1.GetEndPoint(1);

                    XYZ closest = referencePoint.GetClossetPointTo(new[]{point0, point1});

                    if (closest != null)
                    {
                        if (referencePoint.GetDistance(closest).IsDoublesEqual(0) &&
                            referencePoint.GetDistanceByVector(closest, wall0.GetWallNormal()).IsDoublesEqual(0))
                        {
                            if (IsConnectedWallsHeightsValid(wall0, wall1))
                            {
                                neededWallEnd = closest.IsTwoPointsEqual(point0) ? 0 : 1;

                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// Heights must overlap by at least MAX_WALL_CONNECTIONS_OFFSET. Example: with an offset of
        /// 1, wall0 from 0 to 10 and wall1 from 9.5 to 20 fail the second check, since 10 - 1 = 9
        /// is below 9.5. Null walls or any exception give false.
        /// </summary>
        public static bool IsConnectedWallsHeightsValid(Wall wall0, Wall wall1)
        {
            try
            {
                if (wall0 != null && wall1 != null)
                {
                 
                    // Top and bottom Z are computed from each wall's own location curve.
                    Curve lc0 = wall0.GetLocationCurveCurve();
                    Curve lc1 = wall1.GetLocationCurveCurve();

                    double wallNeighbourTopZ = wall1.GetWallTopZ(lc1);
                    double wallNeighbourBottomZ = wall1.GetWallBottomZ(lc1);

                    double wallTopZ = wall0.GetWallTopZ(lc0);
                    double wallBottomZ = wall0.GetWallBottomZ(lc0);

                    if (wallBottomZ + GLOBAL_SETTINGS.MAX_WALL_CONNECTIONS_OFFSET > wallNeighbourTopZ)
                        return false;

                    if (wallTopZ - GLOBAL_SETTINGS.MAX_WALL_CONNECTIONS_OFFSET < wallNeighbourBottomZ)
                        return false;

                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Reads WALL_USER_HEIGHT_PARAM through the not-nullable helper; GetWallBaseOffset below
        /// does the same for WALL_BASE_OFFSET.
        /// </summary>
        public static double GetWallHeight(Wall w)
        {
            return (ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(w, BuiltInParameter.WALL_USER_HEIGHT_PARAM));
        }

        public static double GetWallBaseOffset(Wall w)
        {
            return (ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(w, BuiltInParameter.WALL_BASE_OFFSET));
        }

        #endregion SingleWallConnectionMethods

        #region HelperMethods
        //SubTransaction
        private static bool IsWallEndIntersectableWithItself(Wall wall0, Wall neigbourWall, Curve lc0, int wallEnd0, HostObjectProfileInLayer wall0Profile)
        {
            // Returns true only when neither the test line along wall0's curve at wall0's base
            // height nor the same curve placed at the neighbor's height hits a face of the
            // neighbor; any exception gives false.
            try
            {
                using SubTransaction subTransaction = new SubTransaction(wall0.Document);
                    // Sweeps and reveals are removed inside a SubTransaction so their faces do not
                    // count as hits, and the document is regenerated only when something was
                    // removed; no Commit is called before the using scope disposes it.
                    subTransaction.Start();

                    if (EltaTo.ElementUtils.WallUtils.WallSweepUtils.RemoveSweepsAndReveals(wall0, false))
                        DocumentRefreshUtils.RegenerateDocument(wall0.Document);

                    Curve testLine = GetTestLine(wall0, wallEnd0, wall0Profile, lc0);


                    List<Face> intersectFaces = new List<Face>();
                    // Any neighbor face hit by the unbound test line means the end is blocked.
                    IntersectionUtils.FindIntersectionsMethod(testLine, neigbourWall, ref intersectFaces);

                    if (intersectFaces != null && intersectFaces.Count > 0)
                    {
                        return false;
                    }
                    Curve neighbourLc = neigbourWall.GetLocationCurveCurve();
                    // The second probe reuses wall0's curve but takes its height from the
                    // neighbor: no profile is passed, and the neighbor's location curve supplies
                    // the bottom Z when the neighbor reads false for WALL_KEY_REF_PARAM. The same
                    // face list is passed again.
                    IntersectionUtils.FindIntersectionsMethod(GetTestLine(neigbourWall, wallEnd0, null,  lc0, neighbourLc), neigbourWall, ref intersectFaces);
                    // A null list compares as false here, so only a non-null empty list gives
                    // true.
                    return intersectFaces?.Count <= 0;

            }
            catch
            {
            }
            
            return false;
        }

        /// <summary>
        /// Returns a point rather than a verdict: it intersects the unbound test line from wall0's
        /// own location curve with wall0's geometry and returns the hit nearest a probe point 500
        /// units from the requested end along the GetVector direction between the other end and
        /// that end. Returns null when nothing is hit or anything throws.
        /// </summary>
        public static XYZ IsWallEndIntersectableWithItself(Wall wall0, int wallEnd0, HostObjectProfileInLayer wall0Profile)
        {
            try
            {
                Curve lc0 = wall0.GetLocationCurveCurve();

                Curve testLine = GetTestLine(wall0, wallEnd0, wall0Profile, lc0);
                
                List<Face> intersectFaces = new List<Face>();

                var intersections = IntersectionUtils.FindIntersectionsMethod(testLine, wall0, ref intersectFaces);

                if (intersections != null && intersections.Count > 0)
                {
                    XYZ tstP = lc0.GetEndPoint(wallEnd0) + VectorUtils.GetVector(lc0.GetEndPoint((wallEnd0 + 1) % 2), lc0.GetEndPoint(wallEnd0)) * 500;

                    return intersections.OrderBy(x => tstP.DistanceTo(x)).ToList().First();
                }
            }
            catch
            {
            }
            
            return null;
        }

        /// <summary>
        /// The projection plane is horizontal and passes through the curve's point at wallEnd. Its
        /// height depends on WALL_KEY_REF_PARAM read as a boolean: false uses the wall's bottom Z
        /// from lcOfTestWall (or the curve itself); true uses the first profile curve's start Z,
        /// or, without a profile, the lowest point of the wall's geometry.
        /// </summary>
        private static Curve GetTestLine(Wall wall, int wallEnd, HostObjectProfileInLayer wall0Profile, Curve testLine, Curve lcOfTestWall = null)
        {
            // This unbound copy of the input is the fallback returned when a projection step
            // throws or no lowest point is found.
            Curve resultLine = CurveUtils.MakeUnbound(testLine);

            try
            {
                bool isFrameWall = ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(wall, BuiltInParameter.WALL_KEY_REF_PARAM);

                if (!isFrameWall)
                {
                    if (lcOfTestWall == null)
                        lcOfTestWall = testLine;

                    resultLine = ProjectionUtils.CurveProjectionOnPlane(testLine,
                        PlaneUtils.NewPlane(XYZ.BasisZ,
                            testLine.GetEndPoint(wallEnd).GetXYZWithZ(wall.GetWallBottomZ(lcOfTestWall))));
                }
                else
                {
                    if (wall0Profile != null)
                    {
                        resultLine = ProjectionUtils.CurveProjectionOnPlane(testLine,
                            PlaneUtils.NewPlane(XYZ.BasisZ,
                                testLine.GetEndPoint(wallEnd).GetXYZWithZ(wall0Profile.Profile[0].GetEndPoint(0).Z)));
                    }
                    else
                    {
                        // The most distant point toward -Z is the wall's lowest point; null leaves
                        // the unprojected fallback.
                        XYZ point = EltaTo.ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils.GetMostDistantPointOfElement(wall, XYZ.BasisZ.Negate());

                        if (point != null)
                        {
                            resultLine = ProjectionUtils.CurveProjectionOnPlane(testLine,
                                PlaneUtils.NewPlane(XYZ.BasisZ,
                                    testLine.GetEndPoint(wallEnd).GetXYZWithZ(point.Z)));
                        }
                    }
                }

                // Unbinding after projection makes the test line infinite, so intersections are
                // found beyond the wall's end.
                resultLine.MakeUnbound();
            }
            catch
            {
            }
            return resultLine;
        }
        #endregion HelperMethods
    }
}
