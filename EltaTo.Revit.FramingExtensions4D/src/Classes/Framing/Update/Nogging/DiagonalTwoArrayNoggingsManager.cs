using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.WorkshopDrawings.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using System;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// This is horizontal noggings manager which calculates array noggings related
    /// to just one profile segment (part of plate or one complete plate)
    /// </summary>
    public class DiagonalTwoArrayNoggingsManager : TwoArrayNoggingsManager

    {

        private TwoBoundingPlanes _currentPlateBoundingPlanes;

        public DiagonalTwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon, TotalFrame frame, ConfigurationType ct) : base(nm, frameHost, framePolygon, frame, ct)
        {

        }

        /// <summary>
        /// Method in which we calculate and set different,  but related to diagonal beams intermediate values which then
        /// we will later use for calculations
        /// </summary>
        /// <param name="noggingsParallelToLine">Horizontal noggins should be calculated ony on this plate</param>
        private void CalculateDirectionAndLocationIntermediateValues(Line noggingsParallelToLine, XYZ palcementVector, ArrayNoggings currentArray)
        {
            //This is sloope angle of the frame
            _frameHostSlope = Math.Abs(BeamCreator.GetAnglePerpendicularyWithGround(this.Frame.CommonWallFrameInfo.FrameV, noggingsParallelToLine.GetVectorOfCurve(), true));

            //Location of array, from bottom to top
            _frameBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;

            //This is the direction we need to calculate our points with
            _neededCurveDirection = noggingsParallelToLine.GetVectorOfCurve();
            _arrayBottomToTopDirection = palcementVector;

            double angle = BeamCreator.GetAnglePerpendicularyWithGround(this.Frame.CommonWallFrameInfo.FrameV, _neededCurveDirection, true);

            // The offset depends on the plate's angle to the ground, so a sloped plate gets a
            // different row offset than a horizontal one.
            _currentArrayOffset = GetOffset(currentArray, angle);

            var bydc = new XYZ_ByDirectionComparer(palcementVector);
            // _lowestP starts at the plate curve midpoint, not at a measured low point; only the
            // highest point is taken from the calculated extremes.
            _lowestP = noggingsParallelToLine.GetMiddlePointOfCurve();
            var lowestP = _calculated.GetLowestPoint(_frameHost.Document, _arrayBottomToTopDirection);
            var highestP = _calculated.GetHighestPoint(_frameHost.Document, _arrayBottomToTopDirection);

            // GetLowestPoint and GetHighestPoint may come back in either order along the placement
            // vector, so the farther one along it is kept as the top limit.
            if (bydc.IsGreater(lowestP, highestP))
            {
                _highestP = lowestP;
            }
            else
            {
                _highestP = highestP;
            }


            // Two planes through the top point: one normal to the plate direction and one spanned
            // by the frame start-to-end and bottom-to-top directions; FixLowestHighest uses them
            // to adjust both limits by ref.
            _tspPlane = PlaneUtils.NewPlane(_neededCurveDirection, _highestP);

            _tspPlane2 = PlaneUtils.NewPlane(this.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameManager.DatumPlane.BottomToTop, _highestP);

            DistanceToPlaneUtils.FixLowestHighest(_arrayBottomToTopDirection, ref _lowestP, ref _highestP, _tspPlane, _tspPlane2);


        }

        private void CalculateArrayLimitsIfSetFromBothSides()
        {
            //At this moment not needea. Maybe later, for user intuitive purpos
        }
        public override List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings currentArray, int arrayNumber = -1)
        {
            List<HorizontalFrameSegment> hfss = new List<HorizontalFrameSegment>();
            try
            {
                // Any earlier segment settings stay in the base fields; returning here leaves them
                // untouched and gives an empty list.
                if (_skipAllNoggings)
                {
                    return new List<HorizontalFrameSegment>();
                }

                if (currentArray.ArrayDirection == ArrayFromTopBottom.FromTop)
                {
                    // Only the FromTop and FromBottom directions produce segments here; other
                    // directions fall through to an empty list.
                    List<ProfileSegment> tps = this.Frame.GetTopPlateSegments();
                    //First we filter out any segments which are not on data limits
                    tps = FilterOutSegments(currentArray, tps);


                    //We filter out the segment if the bay is not allowing us to place noggings on it
                    //For example if the bay has noggings only on frist bay, all other noggings have to be skipped
                    foreach (ProfileSegment segment in tps)
                    {


                        // Bay position is tested on the filtered list, so "first" or "last" means
                        // first or last among the segments that survived filtering.
                        if (IsBayLimitsAllowing(segment, tps))
                        {
                            Curve cv = GetTopProfileCurve(segment);

                            if (IsSegmentAllowed(cv, _noggingInfo, currentArray))
                            {
                                // For the top plate the placement vector is curve direction ×
                                // frame normal; the bottom plate negates it so rows march away
                                // from their own plate.
                                this.CalculateDirectionAndLocationIntermediateValues(cv as Line, cv.GetVectorOfCurve().CrossProduct(this.Frame.CommonWallFrameInfo.FrameV.Normal), currentArray);
                                // Must run after the intermediate values are set and before
                                // GetArrayLimit, because the base class reads these planes through
                                // GetBoundingPlanesOfPlateIfDiagonal while building the rows.
                                this.SeBoundingPlanesOfPlate(this.CalculateBouningPlanesOfPlateLine(cv as Line));

                                var aracLimit = this.GetArrayLimit(currentArray);
                                var list = this.CalculateNeededNoggings(currentArray, aracLimit, -1);

                                hfss.AddRange(list);
                            }

                        }
                    }
                }
                if (currentArray.ArrayDirection == ArrayFromTopBottom.FromBottom)
                {
                    List<ProfileSegment> bps = this.Frame.GetBottomPlateSegments(true);
                    //First we filter out any segments which are not on data limits
                    bps = FilterOutSegments(currentArray, bps);

                    //We filter out the segment if the bay is not allowing us to place noggings on it
                    //For example if the bay has noggings only on frist bay, all other noggings have to be skipped
                    foreach (ProfileSegment segment in bps)
                    {
                        if (IsBayLimitsAllowing(segment, bps))
                        {
                            Curve cv = GetBottomProfileCurve(segment);

                            if (IsSegmentAllowed(cv, _noggingInfo, currentArray))
                            {
                                // Negated so the array grows away from the bottom plate, the
                                // mirror of the top plate case.
                                this.CalculateDirectionAndLocationIntermediateValues(cv as Line, cv.GetVectorOfCurve().CrossProduct(this.Frame.CommonWallFrameInfo.FrameV.Normal).Negate(), currentArray);
                                this.SeBoundingPlanesOfPlate(this.CalculateBouningPlanesOfPlateLine(cv as Line));

                                var aracLimit = this.GetArrayLimit(currentArray);
                                var list = this.CalculateNeededNoggings(currentArray, aracLimit, -1);

                                hfss.AddRange(list);
                            }

                        }
                    }

                }

                // Numbers start at 1 and run across both the top and bottom passes in the order
                // segments were added, so the numbering depends on the plate segment order.
                int number = 1;
                hfss.ForEach(x => x.Number = number++);

            }
            catch
            {
                throw;
            }
            return hfss;
        }

        /// <summary>
        /// Here we return horizontal line if we want to add just noggings to the opposite plate to which diagonal noggings are.
        /// </summary>
        private Curve GetBottomProfileCurve(ProfileSegment segment)
        {
            return TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(this._frameManager, this._frameHost.Document, segment, this.Frame, _frameManager.DatumPlane, true);
        }
        /// <summary>
        /// Here we return horizontal line if we want to add just noggings to the opposite plate to which diagonal noggings are.
        /// </summary>
        private Curve GetTopProfileCurve(ProfileSegment segment)
        {
            return TotalFrame.GetTopSegmentLineForNoggingsNoBeams(this._frameManager, this._frameHost.Document, segment, this.Frame, _frameManager.DatumPlane, true);
        }


        /// <summary>
        /// Here we factor out segments according to which step we are curently. 
        /// We want to filter our segments in a preferencial way - From the most comon to the rarest case. 
        /// </summary>
        /// <param name="currentArray"></param>
        private List<T> FilterOutSegments<T>(ArrayNoggings currentArray, List<T> profileSegments) where T : ProfileSegment
        {
            // Only when nogs attach to the plate side and diagonal placement is None is the list
            // cut down to one horizontal segment at the most distant plate.
            if (IsOnlyHorizontalToMostDistantPlate(currentArray))
            {
                if (ArrayFromTopBottomUtils.IsFromTop(currentArray.ArrayDirection))
                {
                    List<SegmentWithCurve<T, Curve>> segs = profileSegments.Select(seg =>
                    {
                        return new SegmentWithCurve<T, Curve>(seg, GetTopProfileCurve(seg));
                    }).ToList();

                    var vec = Frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    // The farthest point along frame bottom-to-top over all top curves; a segment
                    // qualifies only if it is horizontal and its midpoint matches that point along
                    // this vector.
                    var mostTopPoint = segs.Select(x => x.Curve).GetMostDistantPoint(vec);

                    var seg = segs.Where(seg => IsHorizontal(seg.Curve))
                                .FirstOrDefault(curve => mostTopPoint.IsPointsEqualInVector(curve.Curve.GetMiddlePointOfCurve(), vec)); ;

                    List<T> result = new List<T>();
                    // If no horizontal segment sits at the extreme, the result is empty and no
                    // nogs are made for this array.
                    if (seg != null)
                    {
                        result.Add(seg.Segment);
                    }

                    return result;


                }
                else //From bottom plate
                {
                    List<SegmentWithCurve<T, Curve>> segs = profileSegments.Select(seg =>
                    {
                        return new SegmentWithCurve<T, Curve>(seg, GetBottomProfileCurve(seg));
                    }).ToList();

                    // For the bottom plate the direction is reversed, so the most distant point is
                    // the lowest one.
                    var vec = Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
                    var mostTopPoint = segs.Select(x => x.Curve).GetMostDistantPoint(vec);

                    var seg = segs.Where(seg => IsHorizontal(seg.Curve))
                                .FirstOrDefault(curve => mostTopPoint.IsPointsEqualInVector(curve.Curve.GetMiddlePointOfCurve(), vec)); ;

                    List<T> result = new List<T>();
                    if (seg != null)
                    {
                        result.Add(seg.Segment);
                    }

                    return result;
                }
            }
            return profileSegments;
        }

        private bool IsOnlyHorizontalToMostDistantPlate(ArrayNoggings currentArray)
        {
            return currentArray.AttachToTopBottomPlateSide && _noggingInfo.DiagonalSettings.PlacementType == DiagonalNoggingPlacementType.None;
        }

        private bool IsBayLimitsAllowing<T>(ProfileSegment segment, List<T> allSegments) where T : ProfileSegment
        {
            if (_noggingInfo.BayPossition == BaysPossitionType.StartSide)
            {
                // Matched by reference, not by equality, so the first or last item of the filtered
                // list is the start or end bay.
                return allSegments.FindIndex(x => (object)x == (object)segment) == 0;
            }
            else if (_noggingInfo.BayPossition == BaysPossitionType.EndSide)
            {
                return allSegments.FindIndex(x => (object)x == (object)segment) == allSegments.Count - 1;
            }
            return true;
        }

        protected override TwoBoundingPlanes GetBoundingPlanesOfPlateIfDiagonal()
        {
            return this._currentPlateBoundingPlanes;
        }

        private void  SeBoundingPlanesOfPlate(TwoBoundingPlanes bp)
        {
            this._currentPlateBoundingPlanes = bp;
        }

        private TwoBoundingPlanes CalculateBouningPlanesOfPlateLine(Line plateLine)
        {

            // Planes are built only when nogs may not cross to the stud or diagonal placement is
            // on; otherwise null is returned and the base class gets no plate bounds.
            if (!this._noggingInfo.CrossTopBottomToStud || this._noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None)
            {
                TwoBoundingPlanes bp = new TwoBoundingPlanes();

                // Each end plane is pushed 0.01 outward past its plate end, so studs lying exactly
                // on a plate end still fall inside the bounds.
                double z = 0.01;
                bp.Plane1 = PlaneUtils.NewPlane(this._frameHost.Fv.LeftToRight, plateLine.GetEndPoint(0) + plateLine.Direction.Negate() * z);
                bp.Plane2 = PlaneUtils.NewPlane(this._frameHost.Fv.LeftToRight.Negate(), plateLine.GetEndPoint(1) + plateLine.Direction * z);
                return bp;
            }
            return null;
        }

        private bool IsSegmentAllowed(Curve segmentZeroCurveWithOffset, NoggingInfo noggingInfo, ArrayNoggings currentArray)
        {
            try
            {
                // A plate curve that is not a straight line is skipped, and the other segments
                // are still laid.
                if (segmentZeroCurveWithOffset is not Line)
                {
                    return false;
                }

                // With diagonal placement None, a segment is allowed only in the
                // most-distant-plate horizontal case, which FilterOutSegments has already
                // narrowed.
                if (noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None)
                {
                    if (noggingInfo.DiagonalSettings.PlacementType == DiagonalNoggingPlacementType.All)
                    {
                        return true;
                    }
                    else
                    {
                        var hor = this.IsHorizontal(segmentZeroCurveWithOffset);
                        if (noggingInfo.DiagonalSettings.PlacementType == DiagonalNoggingPlacementType.OnlyHorizontal)
                        {
                            return hor;
                        }
                        else if (noggingInfo.DiagonalSettings.PlacementType == DiagonalNoggingPlacementType.OnlySloped)
                        {
                            return !hor;
                        }
                    }
                }

                return this.IsOnlyHorizontalToMostDistantPlate(currentArray);
            }
            catch
            {

            }

            // Any failure while checking treats the segment as not allowed.
            return false;
        }

        private bool IsHorizontal(Curve segmentZeroCurveWithOffset)
        {
            // Horizontal means parallel to the frame left-to-right direction, either way round.
            return VectorUtils.IsVectorsEqualAnySide(this.Frame.CommonWallFrameInfo.FrameV.LeftToRight, segmentZeroCurveWithOffset.GetVectorOfCurve());
        }


        protected override ArrayNoggingsLimits GetArrayLimit(ArrayNoggings currentArray)
        {
            ArrayNoggingsLimits ArrayLimit = null;
            // reverse is set from the array direction, so FromCenter also carries this flag even
            // though its points are all zero.
            var reverse = ArrayFromTopBottomUtils.IsFromBottomWithCenter(currentArray.ArrayDirection);
            switch (currentArray.ArrayDirection)
            {
                case ArrayFromTopBottom.FromCenter:
                    {
                        // FromCenter gets all-zero limits, without any segment points.
                        ArrayLimit = new ArrayNoggingsLimits(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, reverse);

                        return ArrayLimit;
                    }
                case ArrayFromTopBottom.FromTop:
                case ArrayFromTopBottom.FromBottom:
                case ArrayFromTopBottom.FromBottomWithCenter:
                case ArrayFromTopBottom.FromBottomWithCenterLeft:
                case ArrayFromTopBottom.FromBottomWithCenterRight:
                    {
                        ArrayLimit = new ArrayNoggingsLimits(_lowestP, _highestP, _arrayBottomToTopDirection, _frameBottomToTopDirection, reverse);
                        return ArrayLimit;
                    }
            }
            // Only reached for directions not listed above, giving null.
            return ArrayLimit;
        }
    }
}
