/*
 * Frames an opening header from a custom connection definition. CreateUpdateOpeningHeader checks
 * that the header's top segment is a straight line and sizes the segment's beam slots to the
 * definition. It then builds a lengthened, raised copy of that line from the side connection data
 * and the top offset, and passes it to CreateUpdateCustomHeader. That method places one beam per
 * analyzed item, each on the line shifted by the item's translation. UpdateDiagonalBraces then
 * turns brace-group items into brace groups between their neighbouring beams. Items and the
 * segment's FramingBeams are matched by position, so the analyzed item order must match the beam
 * slot order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    #region Header
    /// <summary>
    /// Uses the frame manager and header stud type kept by HeaderUpdaterBase to reach the document,
    /// frame vectors and side connection data.
    /// </summary>
    internal class CustomHeaderFramer : HeaderUpdaterBase
    {
        public CustomHeaderFramer(WallFramingManager frameManager, StudType headerStudType) : base(frameManager, headerStudType)
        {
        }

        public void CreateUpdateOpeningHeader(FrameOpening fOpening, SharedSegmentAndHeaderSimple header, OpeningOffsets offsetInfo)
        {
            // Each early return leaves the model untouched when the opening, the header or its top
            // profile curve is missing.
            if (fOpening == null) return;
            OpeningHeader oHeader = header.Header;
            if (oHeader == null || oHeader.TopSegment.ProfileCurve == null) return;

            FrameOpeningSegment topSegment = oHeader.TopSegment;

            if (topSegment?.ProfileCurve == null) return;

            //check curvus
            if (!(topSegment.ProfileCurve.GetCurve() is Line lineTop))
            {
                // succeful update should not rise exceptions. Delete exists.
                FrameDeleter.Delete(header.Header, _frameManager.FrameHost.Document);
                return;
            }

            FrameVectors frameV = _frameManager.Frame.CommonWallFrameInfo.FrameV;


            CustomConnectionBase customHeader = GetCustomHeader(header);


            //remove beams and framing beams mngr
            UtilsWallPlus.RemoveAddSegmentFramingBeams(topSegment, customHeader.Definition.GetTotalBeamCount(),_frameManager.FrameHost.Document);


            XYZ xV = frameV.LeftToRight;//frame
            XYZ yV = frameV.BottomToTop;//frame
            // The local axes follow the header line: x runs along it, and y is perpendicular to it
            // in the frame plane, flipped when needed so it points upward.
            xV = lineTop.Direction;
            yV = lineTop.Direction.CrossProduct(frameV.Normal);
            if (!VectorUtils.IsVectorPointingToSide(yV, frameV.BottomToTop, 0d)) yV = yV.Negate();

            // Converts TopOffset between the frame's vertical and the line normal yV, then applies
            // it along the frame's vertical. For a level top line, yV equals BottomToTop, so a 0.5
            // offset stays 0.5.
            XYZ offsetTop = frameV.BottomToTop * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offsetInfo.TopOffset, frameV.BottomToTop, yV);


            // The left and right connection data hold how far the header reaches past each end of
            // the top line toward the side members.
            HorOpeningElementConnectionData leftConnectionData =
                HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(fOpening, _frameManager.FrameHost.Document, _frameManager.Frame, _headerStudType);

            HorOpeningElementConnectionData rightConnectionData =
                HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(fOpening, _frameManager.FrameHost.Document, _frameManager.Frame, _headerStudType);


            // The start is pushed back along the line and the end forward. Each FinalOffset is
            // converted from the frame's horizontal into the line direction, so on a level line it
            // is used unchanged.
            XYZ startTopLengthenOffset = xV.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftConnectionData.FinalOffset, frameV.LeftToRight, xV);
            XYZ endTopExtensionOffset = xV * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightConnectionData.FinalOffset, frameV.LeftToRight, xV);


            // Both extended ends are also lifted by the same top offset, so the header line keeps
            // its direction.
            XYZ startLengthened = lineTop.GetEndPoint(0).Add(startTopLengthenOffset).Add(offsetTop);
            XYZ endLengthened = lineTop.GetEndPoint(1).Add(endTopExtensionOffset).Add(offsetTop);







            // Distances along the header's x axis are recalculated by the opening header only for
            // shaft-like headers that move vertically. Otherwise they pass through unchanged.
            Func<double, double> xAxisDistanceTransform = distanceInXAxis =>
            {
                if (fOpening?.IsHeaderShaftLikeAndMoveVertically() ?? false)
                {
                    distanceInXAxis = fOpening.OpeningHeader.GetRecalculatedIfNeeded(distanceInXAxis, true);
                }

                return distanceInXAxis;
            };

            // Top cripple data is computed lazily. The provider is called only when a diagonal
            // brace-group item is processed.
            Func<Tuple<CripplePlacementData, Line>> crippleDataProvider = () =>
            {
                CripplePlacementData data = GetTopCripplesData(out Line line, fOpening.TopCrippleStudsManager, fOpening); ;
                return new Tuple<CripplePlacementData, Line>(data, line);
            };


            // yV serves as both the push vector and the bottom-to-top vector. This header is never
            // treated as joined.
            CreateUpdateCustomHeader(customHeader, startLengthened, yV, endLengthened, topSegment, yV,
                leftConnectionData, rightConnectionData, fOpening.OpeningInfo.OpeningUID, false, xAxisDistanceTransform, crippleDataProvider);
        }

        /// <summary>
        /// The custom connection comes straight from the header's settings, with no fallback.
        /// </summary>
        public CustomConnectionBase GetCustomHeader(SharedSegmentAndHeaderSimple header)
        {
            return header.HeaderSettings.CustomConnection;
        }

        /// <summary>
        /// Analyzes the connection from the line start and places a beam for every non-brace item.
        /// Each beam is rotated or not according to the item definition, and gets its row and group
        /// numbers. Brace groups are handled afterwards, and build-in-place settings are applied to
        /// the whole segment last.
        /// </summary>
        public void CreateUpdateCustomHeader(CustomConnectionBase customHeader, XYZ startLengthened, XYZ pushVector, XYZ endLengthened,
            FrameOpeningSegment segment, XYZ frameBottomToTopVector,
            HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData,
            string openingUid, bool isJoinedHeader,
            Func<double, double> xAxisDistanceTransform,
            Func<Tuple<CripplePlacementData, Line>> crippleDataProvider)
        {
            // The index counts every analyzed item, brace groups included, so it stays equal to
            // the item's beam slot position.
            int index = 0;
            XYZ line1Start = startLengthened;


            CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(customHeader, _frameManager, xAxisDistanceTransform);
            // The analyzer receives the start point, the push direction, the frame normal and -1.
            List<CustomJoinItemAnalyzed> itemsToPlace = analyzer.AnalyzeEnd(line1Start, pushVector, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, -1);

            foreach (CustomJoinItemAnalyzed item in itemsToPlace)
            {

                // Brace-group items get no beam here, but still advance the index so later items
                // keep their slot positions.
                if (item.Item.JoinItemDefinition.IsDiagonalBraceGroup)
                {
                    index++;
                    continue;
                }

                //convert vector depened of brace group or single beam and of postion flip
                XYZ yTemp = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
                // The length of the item's translation is converted into a distance along the
                // frame's vertical.
                XYZ moveVector = yTemp * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.GetLength(), item.TranslationFromZeroXAxis.Normalize(), yTemp);

                // When the translation points straight down, the distance is recomputed against
                // the downward vertical, so both its direction and size follow that axis.
                if (VectorUtils.IsVectorsEqual(item.TranslationFromZeroXAxis.Normalize(), yTemp.Negate()))
                {
                    yTemp = yTemp.Negate();
                    moveVector = yTemp * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.GetLength(), item.TranslationFromZeroXAxis.Normalize(), yTemp);
                }




                //get new start and end after move
                XYZ line1Start_1 = startLengthened
                    .Add(moveVector)
                    .Add(item.TranslationFromXAxisToYAxis);
                XYZ line1End_1 = endLengthened
                    .Add(moveVector)
                    .Add(item.TranslationFromXAxisToYAxis);



                Line line1Moved = LineUtils.NewLineBound(line1Start_1, line1End_1);







                // The beam's y vector stays zero for non-rotated items. For items rotated 90
                // degrees it is the direction of the item's x-to-y translation.
                XYZ beamYVector = XYZ.Zero;
                if (item.Item.JoinItemDefinition.Rotate90)
                {
                    beamYVector = item.TranslationFromXAxisToYAxis.Normalize();
                }


                FamilyInstance beam;

                // Both branches receive the same side connection data, slot index and ExtendEnds
                // flag. They differ only in the beam orientation inputs.
                if (!item.Item.JoinItemDefinition.Rotate90)
                {
                    beam = AddNonRotatedHeaderBeam(
                        openingUid,
                        item,
                        frameBottomToTopVector,
                        segment,
                        index,
                        line1Moved,
                        item.Symbol.Symbol,
                        IsTopSupportHeader(),
                        leftConnectionData,
                        rightConnectionData,
                        "HeaderY1",
                        isJoinedHeader: isJoinedHeader,
                        item.Item.JoinItemDefinition.ExtendEnds
                        );
                }
                else
                {
                    beam = AddRotatedHeaderBeam(
                         segment,
                         item,
                         leftConnectionData,
                         rightConnectionData,
                         index,
                         openingUid,
                         isOutOfPlane: false,
                         line1Moved, item.Symbol.Symbol,
                         beamYVector,
                         IsTopSupportHeader(),
                         beamYVector,
                        item.Item.JoinItemDefinition.ExtendEnds
                        );
                }


                // Writes the item's row and group number; the group number is stored one-based
                // (GroupIndex 0 becomes 1).
                CustomJoinUpdaterUtils.SetRowParameter(beam, item);

                // Applies the item's special 180-degree rotation parameters to the beam.
                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);




                // Advancing after each placed beam keeps the index aligned with the slots for the
                // next item.
                index++;

            }



            // Braces run after every beam exists, because each brace group is bounded by the beams
            // in the slots next to it.
            UpdateDiagonalBraces(segment, openingUid, itemsToPlace, crippleDataProvider);
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _frameManager.FrameHost.Document, customHeader);



        }

        /// <summary>
        /// Walks the items by position. For a brace-group item it deletes the placeholder beam in
        /// slot i, works out cripple-aligned points, and builds or updates a brace group between
        /// the beams in slots i-1 and i+1. For any other item it removes a brace group left on that
        /// slot. Each item's failure is caught, so the remaining slots are still processed.
        /// </summary>
        private void UpdateDiagonalBraces(
            FrameOpeningSegment segment,
            string openingUid,
            List<CustomJoinItemAnalyzed> itemsToPlace,
            Func<Tuple<CripplePlacementData, Line>> crippleDataProvider)
        {
            try
            {
                for (int i = 0; i < itemsToPlace.Count; i++)
                {
                    try
                    {
                        CustomJoinItemAnalyzed item = itemsToPlace[i];
                        if (item.Item.JoinItemDefinition.IsDiagonalBraceGroup)
                        {


                            // The beam in a brace slot is removed, because the slot is filled by
                            // the brace group instead.
                            DocumentUtils.DeleteElement(_frameManager.FrameHost.Document, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeam(_frameManager.FrameHost.Document));
                            bool isAutoAllignSelected = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;

                            List<XYZ> crippleZoneLeftBottomPointsToAllign = new List<XYZ>();

                            Tuple<CripplePlacementData, Line> data = crippleDataProvider();
                            CripplePlacementData cripplesOnTopPlacement = data.Item1;
                            Line defaultCrippleDefaultLine = data.Item2;

                            // With auto-align on and the placement not set to a fixed count of
                            // zero, the cripple points are where vertical frame segments cross the
                            // cripple zone line. The count becomes the number of crossings, and
                            // the spacing becomes SPLM.
                            if (isAutoAllignSelected && !cripplesOnTopPlacement.IsUseFixedNumberAndZero())
                            {

                                List<VerticalFrameSegment> verticalsUpdated = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value ?
                                    OpeningUpdater.GetVerticalSegments(_frameManager.FrameHost.Document, _frameManager.Frame, _frameManager)
                                    : null;



                                Line topLineFixed = defaultCrippleDefaultLine;
                                foreach (VerticalFrameSegment v in verticalsUpdated)
                                {
                                    XYZ intersectionVertical = IntersectionUtils.GetCurvesIntersectionPoint(v.ProfileCurve.GetLine(), topLineFixed);
                                    if (intersectionVertical != null)
                                    {
                                        crippleZoneLeftBottomPointsToAllign.Add(intersectionVertical);
                                    }
                                }


                                cripplesOnTopPlacement.NeededCount = crippleZoneLeftBottomPointsToAllign.Count;
                                cripplesOnTopPlacement.Spacing = _frameManager.Frame.CommonWallFrameInfo.SPLM;


                            }
                            else
                            {
                                // Otherwise the points start StartOffset along the frame
                                // horizontal from the cripple line start and step by Spacing. For
                                // example, StartOffset 0.5, Spacing 1.2 and NeededCount 3 give
                                // 0.5, 1.7 and 2.9.
                                XYZ firstCrippleLocation = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * cripplesOnTopPlacement.StartOffset;

                                for (int j = 0; j < cripplesOnTopPlacement.NeededCount; j++)
                                {
                                    if (j != 0) firstCrippleLocation += _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight * cripplesOnTopPlacement.Spacing;
                                    crippleZoneLeftBottomPointsToAllign.Add(defaultCrippleDefaultLine.GetEndPoint(0) + firstCrippleLocation);
                                }
                            }



                            // The brace group spans from the beam just before the brace slot to
                            // the beam just after it.
                            FamilyInstance beamSrc =
                       segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i - 1].GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;

                            FamilyInstance beamDest =
                          segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i + 1].GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;




                            // The boundary lines are copies of the beam location lines, tagged
                            // with the beam ids and StudType.INVALID.
                            LineBeamAndSegmentUID beamLocationSrc = new LineBeamAndSegmentUID(beamSrc.GetLocationCurveLineAsCopy(), beamSrc.UniqueId, beamSrc, StudType.INVALID);
                            LineBeamAndSegmentUID beamLocationDest = new LineBeamAndSegmentUID(beamDest.GetLocationCurveLineAsCopy(), beamDest.UniqueId, beamDest, StudType.INVALID);

                            BraceGroupUpdater braceUpdater =
                         new BraceGroupUpdater(_frameManager.Frame, _frameManager.FrameHost, null, false);

                            // An existing group stored on the slot is reused. The bracing manager
                            // is set up first, because a new group clones its settings.
                            BraceGroup group = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBraceGroup();
                            _frameManager.Frame.InitBracingGroupManagerIfEmpty(_frameManager.Frame.GetDefaultFrameInfo());
                            if (group == null)
                            {




                                // A new group starts as diagonal bracing only, centred, with fixed
                                // spacing and not built in place.
                                group =
                                    new BraceGroup(
                                        _frameManager.Frame.BracingGroupManager.Settings.CloneXML(),
                                        new BraceGroupBoundary(beamLocationSrc, beamLocationDest))
                                    {
                                        Settings =
                                    {
                                        AddBridgingNogging = false,
                                        AddDiagonalBracing = true,
                                        AddToSide = BraceAddPossiton.ToCenter,
                                        SpacingType = BraceGroupSpacingType.FixedSpacing,
                                        BuildInPlace = false,
                                    }
                                    };

                            }


                            // The definition's offset is doubled, and the spacing is half the
                            // cripple spacing; a cripple spacing of 1.2 gives a brace spacing of
                            // 0.6.
                            group.Settings.AddLastDiagonal = false;
                            group.Settings.Offset = item.Item.JoinItemDefinition.DiagonalBraceGroupSettings.Offset * 2;
                            group.Settings.OffsetForTwoDiagonalBracesJoin = null;
                            group.Settings.Spacing = cripplesOnTopPlacement.Spacing / 2;

                            group.Settings.TypeFamilyName = item.Symbol.Symbol.Family.Name;
                            group.Settings.TypeName = item.Symbol.Symbol.Name;
                            group.Settings.TypeUID = item.Symbol.Symbol.UniqueId;
                            group.Settings.Rotate180 = item.Item.JoinItemDefinition.Rotate180;
                            // The group's Rotate90 is the inverse of the item definition's
                            // Rotate90 flag.
                            group.Settings.Rotate90 = !item.Item.JoinItemDefinition.Rotate90;
                            group.Settings.UseCoreData = item.Item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources;


                            // These are the horizontal distances from the cripple line's ends to
                            // the first and last cripple points. With no cripple points, indexing
                            // [0] throws, and the per-item catch skips this slot.
                            double topProfileStartOffset = PointUtils.GetDistance(defaultCrippleDefaultLine.GetEndPoint(0),
                                crippleZoneLeftBottomPointsToAllign[0], _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                            double topProfileEndOffset = PointUtils.GetDistance(defaultCrippleDefaultLine.GetEndPoint(1),
                                crippleZoneLeftBottomPointsToAllign.Last(), _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);



                            // Signed horizontal distances from the source beam's ends to the
                            // cripple line's ends are added, so the offsets are measured from the
                            // source beam instead. The end distance is measured along the reversed
                            // horizontal.
                            double srcBeamOffsetGlobal = PointUtils.GetDistanceInVerctorWithSign(
                                                           beamSrc.GetLocationCurveCurve().GetEndPoint(0), defaultCrippleDefaultLine.GetEndPoint(0), _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                            double endBeamOffsetGlobal = PointUtils.GetDistanceInVerctorWithSign(
                                beamSrc.GetLocationCurveCurve().GetEndPoint(1), defaultCrippleDefaultLine.GetEndPoint(1), _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());

                            topProfileStartOffset += srcBeamOffsetGlobal;
                            topProfileEndOffset += endBeamOffsetGlobal;
                            // Each end offset is reduced by one spacing and may go negative. With
                            // a spacing of 0.6, an offset of 1.0 gives 0.4, and an offset of 0.5
                            // gives -0.1.
                            if (topProfileStartOffset > group.Settings.Spacing)
                            {
                                group.Settings.StartOffset = topProfileStartOffset - group.Settings.Spacing;
                            }
                            else
                            {
                                group.Settings.StartOffset = -Math.Abs(topProfileStartOffset - group.Settings.Spacing);
                            }

                            if (topProfileEndOffset > group.Settings.Spacing)
                            {
                                group.Settings.EndOffset = topProfileEndOffset - group.Settings.Spacing;
                            }
                            else
                            {
                                group.Settings.EndOffset = -Math.Abs(topProfileEndOffset - group.Settings.Spacing);
                            }

                            // The start and end spacings are the definition's support offset plus
                            // the same source-beam offsets.
                            group.Settings.StartSpacing = item.Item.JoinItemDefinition.DiagonalBraceGroupSettings.SupportOffset + srcBeamOffsetGlobal;
                            group.Settings.EndSpacing = item.Item.JoinItemDefinition.DiagonalBraceGroupSettings.SupportOffset + endBeamOffsetGlobal;
                            // The opening uid is set on the updater before the group is updated.
                            braceUpdater.OpeningUid = openingUid;
                            braceUpdater.UpdateBraceGroup(group);

                            // Storing the group on the slot lets the next update reuse it instead
                            // of creating a new one.
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].SetBraceGroup(group);
                        }
                        else
                        {
                            // A non-brace slot that still holds a brace group has that group's
                            // beams deleted and its header brace info removed.
                            BraceGroup group = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBraceGroup();
                            if (group != null)
                            {
                                DocumentUtils.DeleteElements(group.GetAllBeams(_frameManager.FrameHost.Document), _frameManager.FrameHost.Document);
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].RemoveSetting(SettingsConstants.HeaderBracesInfo);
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
        }


        /// <summary>
        /// Starts from the manager's cripple length, which is replaced by TopCrippleUpdater's
        /// length when an opening is given. The line runs between the cripple zone's start and end
        /// points. On any exception it returns null with a null line. UpdateDiagonalBraces then
        /// fails on that brace slot inside its catch.
        /// </summary>
        private CripplePlacementData GetTopCripplesData(out Line topCrippleLine, CrippleStudManager topCrippleManager, FrameOpening fOpening)
        {
            topCrippleLine = null;
            try
            {
                double topCrippleLength = topCrippleManager.Length;
                if (fOpening != null)
                {
                    topCrippleLength = TopCrippleUpdater.GetTopCrippleLength(_frameManager.FrameHost.Document, _frameManager.Frame, fOpening);
                }
                CripplePlacementData cripplesOnTopPlacement = topCrippleManager.GetCripplePlacementData(topCrippleLength, _frameManager.Frame, _frameManager.FrameHost.Document, fOpening);

                topCrippleLine = LineUtils.NewLineBound(cripplesOnTopPlacement.GeomericInfo.CrippleZoneStartPoint,
                    cripplesOnTopPlacement.GeomericInfo.CrippleZoneEndPoint);
                return cripplesOnTopPlacement;
            }
            catch
            {
            }

            return null;
        }

    }


    #endregion
}
