/*
 * Shifts the sloped segments of a wall's top or bottom plate curve chain sideways within the datum
 * plane, by a distance built from the frame's plate offset and sloped offset, then rejoins the
 * chain and trims the profile's side curves to meet it. FixHackProfileCurveModelInner drives the
 * work. Before anything moves, it records through GetIsCurvesIsConnectedMatrix which neighbouring
 * curves touch and where their ends were. It then replaces each eligible curve in the caller's
 * list and hands list and records to WallFramingManager.CloseLines. GetDelta picks each curve's
 * distance and sign, and FixMostLeftRightEnds edits the ProfileCurveModel lists in place; if any
 * step throws, the lists are restored from snapshots and the exception is not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;
using EltaTo.GeometryAnalyzer.Analyzers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public class FrameProfileRecalulatorDifferentSlopedOffsets
    {
        /// <summary>
        /// Supplies the datum plane directions and the frame whose offsets GetDelta reads, so
        /// results depend on that manager's current frame.
        /// </summary>
        private readonly WallFramingManager _framingManager;

        public FrameProfileRecalulatorDifferentSlopedOffsets(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
        }

        /// <summary>
        /// Just to be more secure and avoid any potential mistake in the framing, this method will consider
        /// whether to create this offset with the side of the wall or not.
        ///
        /// 1. In case of the PERPENDICULAR AND SLOPED components, for the top and the bottom plates.
        ///
        /// 2. For the GENERAL offset ONLY in the bottom and the top plates.
        /// </summary>
        /// <param name="totalWallFrame"></param>
        /// <param name="frameHostProfileCurveModel"></param>
        /// <param name="topCurves"></param>
        /// <param name="deltaForSloped"></param>
        /// <param name="top"></param>
        /// <param name="rotateBySlope"> if is false, the angle between the TOP|BOTTOM direcion and the mentioned direcioan is considered, if is true the angle between the LEFT|Right direction and the top|bottom direction is considered.</param>
        public void FixHackProfileCurveModelInner(TotalFrame totalWallFrame, ProfileCurveModel frameHostProfileCurveModel, List<Curve> topCurves, double deltaForSloped, bool top, bool rotateBySlope = true, bool useSlope = true)
        {
            // The curves are replaced in place as the loop goes, so copies are kept to put
            // topCurves and the profile model back as they were if any exception occurs.
            var topCurvesBefore = topCurves?.ToList();
            var leftCurvesBefore = frameHostProfileCurveModel?.LeftSideCurves?.ToList();
            var rightCurvesBefore = frameHostProfileCurveModel?.RightSideCurves?.ToList();
            var profileTopCurvesBefore = frameHostProfileCurveModel?.TopCurves?.ToList();
            var profileBottomCurvesBefore = frameHostProfileCurveModel?.BottomCurves?.ToList();
            try
            {
                // Built from the curves before the loop moves them, so the end planes keep the
                // original endpoint positions for CloseLines to trim or extend against afterwards.
                var matrix = GetIsCurvesIsConnectedMatrix(topCurves, totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight);
                var curves = frameHostProfileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray();
                var left = frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault();
                var right = frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault();
                // Built from the whole unmoved profile; curves it recognises are skipped below and
                // keep their position.
                var sideCutOutProtectors = new SideCutOutProfileProtectorFromTopBottomPlateChanges(curves, left, right, totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop);

                for ( var i = 0; i < topCurves.Count; i++ )
                {
                    var current = topCurves[i];
                    
                    if(sideCutOutProtectors.IsCurveProtectedSideCutOutCurve(current))
                        continue;
                    
                    // Also true for curves running along BottomToTop, since IsHorizontal accepts
                    // either datum axis.
                    var currentIsHorizontal = IsHorizontal(current);

                    var curveVec = current.GetVectorOfCurve();
                    // Direction across the curve within the datum plane; the sign of delta decides
                    // which side it moves to.
                    var perpendicularySide = curveVec.CrossProduct(_framingManager.DatumPlane.Normal);

                    // Only a negative value moves the curve the other way; the top case comes back
                    // negated from GetDelta.
                    var delta = GetDelta(totalWallFrame, deltaForSloped, top, rotateBySlope, currentIsHorizontal, curveVec);

                    // По какой-то причине, сначала сдвигается, а потом просто закрываются концы, так что сдвиг идет на вслоистой плоскости.
                    if ( currentIsHorizontal )
                        delta = 0; // No need to move horizontal lines again, that was done before.

                    // Lines are moved with MoveLine; any other curve, such as an arc, is translated
                    // by the same vector.
                    topCurves[i] = current is Line currentLine
                        ? currentLine.MoveLine(perpendicularySide * delta)
                        : current.CreateTransformed(Transform.CreateTranslation(perpendicularySide * delta));
                }

                // Moving curves one by one opens gaps or overlaps at shared corners; CloseLines
                // rejoins neighbours using the join records taken before the move.
                WallFramingManager.CloseLines(topCurves, matrix);
                
                // With useSlope false the profile's side curves and end plates are left untouched.
                if(useSlope) 
                    FixMostLeftRightEnds(frameHostProfileCurveModel, topCurves, top);
            }
            catch
            {
                // RestoreCurves refills each list in place, so references the caller already holds
                // see the original curves again; a list that was null at snapshot time is skipped.
                RestoreCurves(topCurves, topCurvesBefore);
                RestoreCurves(frameHostProfileCurveModel?.LeftSideCurves, leftCurvesBefore);
                RestoreCurves(frameHostProfileCurveModel?.RightSideCurves, rightCurvesBefore);
                RestoreCurves(frameHostProfileCurveModel?.TopCurves, profileTopCurvesBefore);
                RestoreCurves(frameHostProfileCurveModel?.BottomCurves, profileBottomCurvesBefore);
            }
        }

        /// <summary>
        /// Clears and refills target rather than replacing it, keeping the list object shared with
        /// other holders; nothing happens when either argument is null.
        /// </summary>
        private static void RestoreCurves<T>(IList<T> target, List<T> snapshot)
        {
            if ( target == null || snapshot == null )
                return;
            target.Clear();
            foreach ( var item in snapshot )
                target.Add(item);
        }

        /// <summary>
        /// Produces one join record per curve, in order, with each curve's endpoints captured as
        /// planes whose normal is the frame's left-to-right direction. An empty list gives an empty
        /// result.
        /// </summary>
        public static List<ProfileCurvesJoins> GetIsCurvesIsConnectedMatrix(List<Curve> curves,
            XYZ frameLeftToRightDirection)
        {
            var list = new List<ProfileCurvesJoins>();
            var walk = false;
            for ( var i = 0; i < curves.Count - 1; i++ )
            {
                // Two curves count as joined when their ends lie within 0.0001 of each other.
                var firstAndSecondIsConnected = CurveUtils.AreConnected(curves[i], curves[i + 1], 0.0001);


                list.Add(new ProfileCurvesJoins
                {
                    IsThisAndNextConnected = firstAndSecondIsConnected,
                    IsThisAndPreviousConnected = walk,
                    OriginalStartPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection, curves[i].GetEndPoint(0)),
                    OriginalEndPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection, curves[i].GetEndPoint(1))
                });
                // Carries this pair's result forward so the next record's
                // IsThisAndPreviousConnected matches. For curves A, B, C with only A and B
                // touching, the records are A (previous false, next true), B (previous true, next
                // false), C (previous false, next false).
                walk = firstAndSecondIsConnected;
            }


            // The loop stops one short, so the last curve gets its record here, always with no
            // next neighbour.
            if ( curves.Any() )
            {
                list.Add(new ProfileCurvesJoins
                {
                    IsThisAndNextConnected = false,
                    IsThisAndPreviousConnected = walk,
                    OriginalStartPointVerticalPlane =
                        Plane.CreateByNormalAndOrigin(frameLeftToRightDirection, curves.Last().GetEndPoint(0)),
                    OriginalEndPointVerticalPlane =
                        Plane.CreateByNormalAndOrigin(frameLeftToRightDirection, curves.Last().GetEndPoint(1))
                });
            }
            
            
            return list;
        }

        /// <summary>
        /// Matches in either direction, so a reversed horizontal or vertical curve still counts.
        /// </summary>
        private bool IsHorizontal(Curve current)
        {
            var v = current.GetVectorOfCurve();
            return v.IsVectorsEqualAnySide(_framingManager.DatumPlane.LeftToRight) ||
                   v.IsVectorsEqualAnySide(_framingManager.DatumPlane.BottomToTop);
        }

        /// <summary>
        /// Extends or trims the outermost side curves so they meet the moved plate chain; where a
        /// side has no side curves, the end top and bottom profile curves are closed onto each
        /// other instead. An empty topCurves or null side list throws here, which the caller's
        /// catch undoes.
        /// </summary>
        private void FixMostLeftRightEnds(ProfileCurveModel frameHostProfileCurveModel, List<Curve> topCurves, bool top)
        {
            // LEFT SIDE CASE
            var leftLast = frameHostProfileCurveModel.LeftSideCurves.LastOrDefault();
            if ( leftLast != null )
            {
                // The curve is made to point bottom-to-top so that endpoint 0 is its lower end and
                // endpoint 1 its upper end in the replacements below.
                if ( !leftLast.GetVectorOfCurve().IsVectorsEqual(_framingManager.DatumPlane.BottomToTop) )
                    leftLast = leftLast.ReverseCurve();

                // Modified with new method for looking in bigger area.
                var line1 = leftLast.GetEndPoint(0).NewLineUnbound(leftLast.GetVectorOfCurve());
                // Both lines are unbounded, so an intersection is found even when the shifted
                // plate no longer reaches the side curve.
                var line2 = topCurves.FirstOrDefault().GetEndPoint(0).NewLineUnbound(topCurves.FirstOrDefault().GetVectorOfCurve());

                var p = line1.GetCurvesIntersectionPoint(line2);
                if ( p != null )
                {
                    // A top plate replaces the side curve's upper end with the intersection; a
                    // bottom plate replaces its lower end.
                    if ( top )
                        frameHostProfileCurveModel.LeftSideCurves[frameHostProfileCurveModel.LeftSideCurves.Count - 1] =
                            leftLast.GetEndPoint(0).NewLineBound(p);
                    else
                        frameHostProfileCurveModel.LeftSideCurves[frameHostProfileCurveModel.LeftSideCurves.Count - 1] =
                            p.NewLineBound(leftLast.GetEndPoint(1));
                }
            }
            else
            {
                var top2 = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                var bottom2 = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();

                if ( bottom2 != null && top2 != null )
                {
                    // On the left end the first top and bottom profile curves are closed, with
                    // side flags opposite to those used for the right end below.
                    WallFramingManager.CloseTwoLines(top2, bottom2, out var closedTop, out var closedBottom, firstOnRight: false,
                        onRight: true);
                    // The closed pair is kept only when both results exist; otherwise the profile
                    // keeps its curves.
                    if ( closedTop != null && closedBottom != null )
                    {
                        frameHostProfileCurveModel.TopCurves[0] = closedTop;
                        frameHostProfileCurveModel.BottomCurves[0] = closedBottom;
                    }
                }
            }


            var rightLast = frameHostProfileCurveModel.RightSideCurves.LastOrDefault();
            if ( rightLast != null )
            {
                if ( !rightLast.GetVectorOfCurve().IsVectorsEqual(_framingManager.DatumPlane.BottomToTop) )
                    rightLast = rightLast.ReverseCurve();

                // Modified with new method for looking in bigger area.                
                var line3 = rightLast.GetEndPoint(0).NewLineUnbound(rightLast.GetVectorOfCurve());
                // Uses the last curve of the chain, the right-hand counterpart of the first curve
                // used for the left side.
                var line4 = topCurves.LastOrDefault().GetEndPoint(0)
                    .NewLineUnbound(topCurves.LastOrDefault().GetVectorOfCurve());

                var p2 = line3.GetCurvesIntersectionPoint(line4);
                if ( p2 != null )
                {
                    if ( top )
                        frameHostProfileCurveModel.RightSideCurves[frameHostProfileCurveModel.RightSideCurves.Count - 1] =
                            rightLast.GetEndPoint(0).NewLineBound(p2);
                    else
                        frameHostProfileCurveModel.RightSideCurves[frameHostProfileCurveModel.RightSideCurves.Count - 1] =
                            p2.NewLineBound(rightLast.GetEndPoint(1));
                }
            }
            else
            {
                // So, if we don't have the left side ad right side, then we have general offsets. Now we are trying
                // to check if there is intersection between the last top curve and the last bottom curve, and
                // to swap the general offsets settings to set a general offset based upon a intersection
                // between the bottom plate and the top plate, if and only if, the bottom plate has are not
                // horizontal and they are intersected..
                var top2 = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                var bottom2 = frameHostProfileCurveModel.BottomCurves.LastOrDefault();

                if ( bottom2 != null && top2 != null )
                {
                    // The flags mirror the left-side call, as this pair sits at the right end of
                    // the profile.
                    WallFramingManager.CloseTwoLines(top2, bottom2, out var closedTop, out var closedBottom, firstOnRight: true,
                        onRight: false);
                    if ( closedTop != null && closedBottom != null )
                    {
                        frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] = closedTop;
                        frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] = closedBottom;
                    }
                }
            }
        }

        /// <summary>
        /// Returns how far a curve moves across itself. Horizontal or vertical curves get
        /// deltaForSloped unchanged, which the caller then sets to zero. Top plates always get the
        /// negated value, so they move the other way from bottom plates.
        /// </summary>
        private double GetDelta(TotalFrame totalWallFrame, double deltaForSloped, bool top, bool rotateBySlope, bool currentIsHorizontal, XYZ curveVec)
        {
            var delta = deltaForSloped;
            if (!rotateBySlope && !currentIsHorizontal)
            {
                if (!top)
                {
                    var bottomSlopedOffset = _framingManager.Frame.GetBottomSlopedOffset();
                    // When the sloped offset is not on the frame plane, it is scaled by the same
                    // 1/cos factor as the plate offset. For an angle of 60 degrees, cos is 0.5, so
                    // a sloped offset of 1 becomes 2.
                    if (totalWallFrame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane)
                        bottomSlopedOffset /=
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true));

                    // The plate offset is stretched by 1/cos of the curve's angle to the ground
                    // and the sloped offset subtracted. A bottom offset of 2 at 60 degrees gives
                    // 4, and with a sloped offset of 1 off the plane (2 after scaling), delta is
                    // 2. Near 90 degrees, cos tends to zero and the result grows without bound.
                    delta = _framingManager.Frame.CommonWallFrameInfo.BottomOffset /
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true)) - bottomSlopedOffset;
                }
                else
                {
                    var topSlopedOffset = _framingManager.Frame.GetTopSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane)
                        topSlopedOffset /=
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true));

                    delta = _framingManager.Frame.CommonWallFrameInfo.TopOffset /
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true)) - topSlopedOffset;
                    delta = -delta;
                }
            }
            else if (rotateBySlope && !currentIsHorizontal)
            {
                if (!top)
                {
                    var bottomSlopedOffset = _framingManager.Frame.GetBottomSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane)
                        bottomSlopedOffset /=
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true));

                    delta = _framingManager.Frame.GetBottomOffset(false) - bottomSlopedOffset;
                }
                else
                {
                    var topSlopedOffset = _framingManager.Frame.GetTopSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane)
                        topSlopedOffset /=
                            Math.Cos(
                                BeamCreator.GetAnglePerpendicularyWithGround(
                                    totalWallFrame.CommonWallFrameInfo.FrameV, curveVec, true));

                    delta = _framingManager.Frame.GetTopOffset(false) - topSlopedOffset;
                    delta = -delta;
                }
            }

            return delta;
        }
    }
}
