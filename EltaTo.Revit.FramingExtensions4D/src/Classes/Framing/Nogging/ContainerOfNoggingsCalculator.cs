/*
 * Builds nogging containers for a wall frame by collecting vertical bounding segments: one for
 * each wall end found and, for each hosted opening with opening info, a left and a right boundary.
 * Each boundary starts from a framing reference line, is shifted sideways by stud, trimmer or king
 * widths and by offsets, and is lengthened by 50 at both ends along the frame's bottom-to-top
 * direction. The segments are sorted with a comparer built on the frame's start-to-end direction,
 * and neighbouring pairs become containers. BoundingSegments is instance state that AddSide and
 * AddOpenings only append to and nothing clears, so a second calculation on the same instance adds
 * the same boundaries again.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class ContainerOfNoggingsCalculator
    {
        /// <summary>
        /// Wall-end and opening boundaries gathered by AddSide and AddOpenings; the public methods
        /// sort this list in place.
        /// </summary>
        private readonly List<CurveAndVerticalSegment> BoundingSegments = new List<CurveAndVerticalSegment>();
        private readonly XYZ FrameStartToEndDirection;
        private readonly XYZ FrameBottomToTopDirection;
        private readonly TotalFrame TotalWallFrame;
        private readonly Document Doc;
        private readonly HostObjectProfileInLayer FrameHostProfile;
        private readonly WallFramingManager _framingManager;

        /// <summary>
        /// Leaves every field except BoundingSegments unset; the calculations rely on the values
        /// the other constructor caches.
        /// </summary>
        public ContainerOfNoggingsCalculator()
        {
        }

        /// <summary>
        /// Caches the frame and its two directions from the manager; framingManager and its Frame
        /// must be non-null, since both are dereferenced here.
        /// </summary>
        public ContainerOfNoggingsCalculator(WallFramingManager framingManager, Document doc, HostObjectProfileInLayer frameHostProfile)
        {
            _framingManager = framingManager;
            TotalWallFrame = _framingManager.Frame;
            FrameStartToEndDirection = TotalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            FrameBottomToTopDirection = TotalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            Doc = doc;
            FrameHostProfile = frameHostProfile;
        }

        /// <summary>
        /// Returns N - 1 containers for N sorted segments, each pairing a segment with the next
        /// one. For example, two wall ends and one opening give 4 segments and 3 containers, one of
        /// which lies between the opening's own left and right boundaries. With fewer than two
        /// segments the list is empty.
        /// </summary>
        public List<ContainerOfNoggings> CalculateVerticalContainers()
        {
            List<ContainerOfNoggings> resultContainers = new List<ContainerOfNoggings>();
            // Failures while collecting are swallowed, so the list can hold fewer segments than
            // the frame has ends and openings.
            CalculateBoundingSegments();
            //Sort bounding segments aligned to frame direction
            CurveAndVerticalFrameSegmentByDirectionComparer verticalBeamCurveComparer = new CurveAndVerticalFrameSegmentByDirectionComparer(FrameStartToEndDirection, Doc);
            BoundingSegments.Sort(verticalBeamCurveComparer);

            for (int i = 0; i < BoundingSegments.Count - 1; i++)
            {
                ContainerOfNoggings containerNoggings = new ContainerOfNoggings();
                containerNoggings.SideOneOfContainer = BoundingSegments[i];
                containerNoggings.SideTwoOfContainer = BoundingSegments[i + 1];
                resultContainers.Add(containerNoggings);
            }

            return resultContainers;
        }


        /// <summary>
        /// Uses only the two wall ends and ignores openings. Returns null when fewer than two
        /// segments exist; if more are present, only the first two after sorting are used.
        /// </summary>
        public ContainerOfNoggings CalculateSingleVerticalContainerFromFrame()
        {
            ContainerOfNoggings container = null;
            AddSide(FrameSide.Left);
            AddSide(FrameSide.Right);
            CurveAndVerticalFrameSegmentByDirectionComparer verticalBeamCurveComparer = new CurveAndVerticalFrameSegmentByDirectionComparer(FrameStartToEndDirection, Doc);
            BoundingSegments.Sort(verticalBeamCurveComparer);
            if (BoundingSegments.Count > 1)
            {
                container = new ContainerOfNoggings();
                container.SideOneOfContainer = BoundingSegments[0];
                container.SideTwoOfContainer = BoundingSegments[1];
            }
            return container;
        }


        /// <summary>
        /// AddSide and the per-opening loop body catch their own failures, so this outer catch
        /// covers failures in AddOpenings outside that body, such as enumerating FrameOpenings.
        /// </summary>
        private void CalculateBoundingSegments()
        {
            try
            {
                AddSide(FrameSide.Left);
                AddSide(FrameSide.Right);
                AddOpenings();
            }
            catch
            {
            }
        }

        private void AddOpenings()
        {
            // The try inside the loop means a failing opening is skipped while the remaining
            // openings still add their boundaries; openings with null OpeningInfo add nothing.
            foreach (FrameOpening openingHosted in TotalWallFrame.FrameOpenings)
            {
                try
                {
                    if (openingHosted.OpeningInfo != null)
                    {
                        Line leftCurve = openingHosted.OpeningInfo.GetLeftCurveWithOpeningOffset(TotalWallFrame.CommonWallFrameInfo.FrameV, openingHosted, true, true);
                        Line rightCurve = openingHosted.OpeningInfo.GetRightCurveWithOpeningOffset(TotalWallFrame.CommonWallFrameInfo.FrameV, openingHosted, true, true);

                        double sideOffset = 0;
                        // For a joined opening, the boundaries come from the leftmost and
                        // rightmost openings of the group. Each side is widened by its trimmer
                        // width when trimmers exist, otherwise by its king stud width when the
                        // king manager has items on that side.
                        if (openingHosted.IsJoinedOpening())
                        {
                            JoinedFrameOpening joinedOpening = openingHosted.JoinedOpening;
                            CustomJoinKingStudManager leftKing = joinedOpening.GetMostLeftKingManager(Doc, _framingManager.Frame);
                            CustomJoinKingStudManager rightKing = joinedOpening.GetMostRightKingManager(Doc, _framingManager.Frame);
                            MainTrimmerStudManager leftTrimmerManager = joinedOpening.LeftTrimmerManager;
                            MainTrimmerStudManager rightTrimmerManager = joinedOpening.RightTrimmerManager;
                            FrameOpening openingLeft = joinedOpening.GetMostLeftOpening();
                            FrameOpening openingRight = joinedOpening.GetMostRightOpening();
                            leftCurve = openingLeft.OpeningInfo.GetLeftCurveWithOpeningOffset(TotalWallFrame.CommonWallFrameInfo.FrameV, openingLeft, true, true);
                            rightCurve = openingRight.OpeningInfo.GetRightCurveWithOpeningOffset(TotalWallFrame.CommonWallFrameInfo.FrameV, openingRight, true, true);
                            if (leftTrimmerManager.HasTrimmers())
                            {
                                sideOffset = leftTrimmerManager.GetFirstItemDimension(FrameSide.Left);
                                // The left boundary moves against the start-to-end direction by
                                // the element width; for example, a width of 0.15 shifts both
                                // endpoints 0.15 toward the wall start.
                                leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + (-FrameStartToEndDirection * sideOffset),
                                    CurveUtils.GetEndPoint(leftCurve, 1) + (-FrameStartToEndDirection * sideOffset));
                            }
                            else if (leftKing != null && leftKing.HasCount(FrameSide.Left))
                            {
                                sideOffset = leftKing.GetFirstItemDimension(FrameSide.Left);
                                leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + (-FrameStartToEndDirection * sideOffset),
                                    CurveUtils.GetEndPoint(leftCurve, 1) + (-FrameStartToEndDirection * sideOffset));
                            }
                            if (rightTrimmerManager.HasTrimmers())
                            {
                                sideOffset = rightTrimmerManager.GetFirstItemDimension(FrameSide.Left);
                                // The right boundary moves along the start-to-end direction by the
                                // chosen width, mirroring the left side.
                                rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0) + (FrameStartToEndDirection * sideOffset),
                                    CurveUtils.GetEndPoint(rightCurve, 1) + (FrameStartToEndDirection * sideOffset));
                            }
                            else if (rightKing != null && rightKing.HasCount(FrameSide.Right))
                            {
                                sideOffset = rightKing.GetFirstItemDimension(FrameSide.Right);
                                rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0) + (FrameStartToEndDirection * sideOffset),
                                    CurveUtils.GetEndPoint(rightCurve, 1) + (FrameStartToEndDirection * sideOffset));
                            }
                        }
                        else if (openingHosted.HasTrimmers())
                        {
                            double leftOffset = openingHosted.GetMostInsideTrimmerElementsWidth(FrameSide.Left);
                            double rightOffset = openingHosted.GetMostInsideTrimmerElementsWidth(FrameSide.Right);
                            leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + (-FrameStartToEndDirection * leftOffset),
                                CurveUtils.GetEndPoint(leftCurve, 1) + (-FrameStartToEndDirection * leftOffset));
                            rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0) + (FrameStartToEndDirection * rightOffset),
                                CurveUtils.GetEndPoint(rightCurve, 1) + (FrameStartToEndDirection * rightOffset));
                        }
                        else if (openingHosted.HasKingBeams())
                        {
                            CustomJoinKingStudManager kingManager = openingHosted.GetCustomKingManager(Doc, _framingManager.Frame);
                            double leftOffset = kingManager.GetFirstItemDimension(FrameSide.Left);
                            double rightOffset = kingManager.GetFirstItemDimension(FrameSide.Right);
                            leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + (-FrameStartToEndDirection * leftOffset),
                                CurveUtils.GetEndPoint(leftCurve, 1) + (-FrameStartToEndDirection * leftOffset));
                            rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0) + (FrameStartToEndDirection * rightOffset),
                                CurveUtils.GetEndPoint(rightCurve, 1) + (FrameStartToEndDirection * rightOffset));
                        }

                        // Both boundaries are lengthened by 50 below the start and 50 above the
                        // end along FrameBottomToTopDirection, so a curve 10 long becomes 110
                        // long.
                        leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + FrameBottomToTopDirection.Negate() * 50,
                            CurveUtils.GetEndPoint(leftCurve, 1) + FrameBottomToTopDirection * 50);
                        rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0) + FrameBottomToTopDirection.Negate() * 50,
                            CurveUtils.GetEndPoint(rightCurve, 1) + FrameBottomToTopDirection * 50);

                        VerticalFrameSegment leftTempContainer = new VerticalFrameSegment(leftCurve, 0, FrameSide.Left);
                        VerticalFrameSegment rightTempContainer = new VerticalFrameSegment(rightCurve, 0, FrameSide.Right);
                        // Each temporary segment receives one default FramingBeam in its beam list
                        // before its curve is pushed or read back.
                        leftTempContainer.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());
                        rightTempContainer.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam());
                        // Only non-joined openings are pushed further in the profile plane by the
                        // opening's own offsets: left by LeftOffset against the start-to-end
                        // direction, right by RightOffset along it.
                        if (!openingHosted.IsJoinedOpening())
                        {
                            leftTempContainer.ProfileCurve.SetCurve(FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(leftTempContainer.ProfileCurve.GetCurve(),
                                FrameStartToEndDirection.Negate(), openingHosted.OpeningInfo.OffsetInfo.LeftOffset));
                            rightTempContainer.ProfileCurve.SetCurve(FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(rightTempContainer.ProfileCurve.GetCurve(),
                                FrameStartToEndDirection, openingHosted.OpeningInfo.OffsetInfo.RightOffset));
                        }

                        // Both opening boundaries carry the opening's UID, while wall-end
                        // boundaries pass null in the same position.
                        string openingUid = openingHosted.OpeningInfo.OpeningUID;
                        CurveAndVerticalSegment leftContainer = new CurveAndVerticalSegment(leftTempContainer.ProfileCurve.GetLine(), leftTempContainer, null, openingUid, null);
                        CurveAndVerticalSegment rightContainer = new CurveAndVerticalSegment(rightTempContainer.ProfileCurve.GetLine(), rightTempContainer, null, openingUid, null);

                        BoundingSegments.Add(leftContainer);
                        BoundingSegments.Add(rightContainer);
                    }
                }
                catch
                {
                }
            }
        }

        private void AddSide(FrameSide frameSide)
        {
            try
            {
                // A frame without a segment on this side returns here, so that end adds no
                // boundary.
                EndFrameSegment sideSegment = TotalWallFrame.SideSegments.FirstOrDefault(x => x.Side == frameSide);
                if (sideSegment == null)
                    return;
                sideSegment.GetWallEndFramingSymbol(Doc, TotalWallFrame, out double sideOffset);
                Line leftCurve = sideSegment.ProfileCurve.GetLine();
                leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + FrameBottomToTopDirection.Negate() * 50,
                    CurveUtils.GetEndPoint(leftCurve, 1) + FrameBottomToTopDirection * 50);
                // The sideways shift is the wall-end width minus the end family's offset. For
                // example, a width of 0.3 and an offset of 0.1 give 0.2, applied along the
                // start-to-end direction on the left and against it on the right, so each end line
                // moves toward the opposite end.
                double frameEndOffset = new FrameEndsCalculator(_framingManager).GetSideFamilySymbolOffset(frameSide);
                double frameEndWidth = OrientedXyzBoxUtils.GetWallEndWidth(sideSegment, _framingManager.Frame.CommonWallFrameInfo.FrameV, _framingManager.FrameHost.Document);
                var offset = frameEndWidth - frameEndOffset;
                if (frameSide == FrameSide.Left)
                {
                    leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + FrameStartToEndDirection * offset,
                        CurveUtils.GetEndPoint(leftCurve, 1) + FrameStartToEndDirection * offset);
                }
                else
                {
                    leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0) + FrameStartToEndDirection.Negate() * offset,
                        CurveUtils.GetEndPoint(leftCurve, 1) + FrameStartToEndDirection.Negate() * offset);
                }

                VerticalFrameSegment leftTempContainer = new VerticalFrameSegment(leftCurve, 0, frameSide);
                FramingBeam framingLine = new FramingBeam();
                leftTempContainer.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(framingLine);
                XYZ directionOffset = FrameStartToEndDirection.Negate();
                // The curve is then pushed in the profile plane by the frame's side offset with
                // its sign flipped. The direction is against the start-to-end direction on the
                // left and along it on the right.
                double offsetSide = TotalWallFrame.GetSideOffset(frameSide);
                if (frameSide == FrameSide.Right)
                {
                    directionOffset = FrameStartToEndDirection;
                }
                offsetSide = -offsetSide;
                leftTempContainer.ProfileCurve.SetCurve(FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(leftTempContainer.ProfileCurve.GetCurve(),
                    directionOffset, offsetSide));
                // The UID argument is null, which is what separates a wall-end boundary from an
                // opening boundary in BoundingSegments.
                CurveAndVerticalSegment leftContainer = new CurveAndVerticalSegment(leftTempContainer.ProfileCurve.GetLine(), leftTempContainer, null, null, null);
                BoundingSegments.Add(leftContainer);
            }
            catch
            {
            }
        }
    }
}
