/*
 * Computes nogging segments (HorizontalFrameSegment lists) for one framing layer of a host. The
 * constructor stores the settings, and InitData must run before any CalculateNeededNoggings call.
 * InitData builds the outer blocking profile, the nogging and array directions, the lowest and
 * highest points along the array direction, the nogging height and the spacing limits. When two
 * arrays start from different sides, it also sets limits that keep them apart. The array overload
 * steps rows from an offset start toward a limit point. The other overloads make one attempt per
 * supplied line or curve. Every overload places noggings through BlockingUpdater.TryAddNogging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using SerializableXYZ = EltaTo.Revit.Extentions.Serialization.XYZ;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Utilities;
using EltaTo.WorkshopDrawings;
using EltaTo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Main class to manage placement of noggings
    /// </summary>
    public class TwoArrayNoggingsManager
    {
        /// <summary>
        /// Offset of the array being processed, measured from its limits start point.
        /// CalculateNeededNoggings sets it from GetOffset, and AddSequentaly reads it for the first
        /// row. The siding and container branches shift it by half the nogging height and put the
        /// saved value back when they finish.
        /// </summary>
        protected double _currentArrayOffset;

        protected readonly FramingHost _frameHost;
        /// <summary>
        /// Settings of the owning NoggingsManager. It is a shared object: the vertical free
        /// overloads write CrossTopBottomToStud, ForFirstAndLast and ExceptFirstAndLast on it, so
        /// those changes persist for later callers.
        /// </summary>
        protected readonly NoggingInfo _noggingInfo;

        protected readonly TotalFrame Frame;

        /// <summary>
        /// Host profile supplied by InitData. Its ProfilePlane feeds both FrameAsCurveModel
        /// instances, and the profile itself is handed to every ContainerOfNoggingsCalculator.
        /// </summary>
        private HostObjectProfileInLayer _frameHostProfile;

        //Used in vertial noggins calculations
        public List<OrientedXYZBox> _openingBoxes;

        /// <summary>
        /// Opening boxes passed next to _openingBoxes into TryAddNogging by the array, splitter and
        /// curve overloads. The vertical free calculator overload passes empty lists instead.
        /// </summary>
        public List<OrientedXYZBox> _openingBoxesRealHeight;

        /// <summary>
        /// If needed wall frame manager
        /// </summary>
        protected WallFramingManager _frameManager;

        protected FramingUpdater _framingUpdater;

        /// <summary>
        /// Direction a single nogging runs along. Vertical noggings use the datum plane
        /// bottom-to-top direction and all others use the wall start-to-end direction. It is the
        /// swap of _arrayBottomToTopDirection, so rows advance across the noggings.
        /// </summary>
        protected XYZ _neededCurveDirection;

        /// <summary>
        /// Readonly and set only here, so CalculateArrayLimitsIfSetFromBothSides takes the
        /// interleaving branch that alternates rows of the bottom and top arrays.
        /// </summary>
        private readonly ArrayNoggingsLimitType _limitationType = ArrayNoggingsLimitType.OneFromArray1OneFromArray2;

        /// <summary>
        /// Bridging mode read from the settings at construction. GetUseLongNoggings returns it
        /// unless bays are used for long noggings.
        /// </summary>
        private readonly NoggingBridgingMode _noggingBridgingMode;

        /// <summary>
        /// Blocking profile model built in CalulateIntermediateValues. It is passed into every
        /// TryAddNogging call, and the public property lets a caller replace it after InitData.
        /// </summary>
        private FrameAsCurveModel _blockingProffile;

        public FrameAsCurveModel BlockingProffile { get => _blockingProffile; set => _blockingProffile = value; }

        /// <summary>
        /// Outer profile calculated from _blockingProffile; the lowest and highest points come from
        /// it. The vertical free overloads shorten its opening and ridge curves in place, and the
        /// splitter overload may replace it through the ref argument.
        /// </summary>
        protected CalculatedOuterProfile _calculated;
        /// <summary>
        /// Second profile, built in Short bridging mode, only when CrossTopBottomToStud is false;
        /// otherwise it stays null. It is passed to TryAddNogging alongside _calculated.
        /// </summary>
        private CalculatedOuterProfile _calculatedForCrossTopBottomToStudCheck;

        /// <summary>
        /// Size of the nogging block along the frame bottom-to-top direction. Half of it is used as
        /// the row shift in siding runs, as the overlap margin between opposite arrays, and as the
        /// cut allowance on the last row.
        /// </summary>
        private double _noggingHeight;

        /// <summary>
        /// Value of the "Min Spacing" parameter of the block's first symbol. In siding
        /// configurations a value equal to zero switches on activeNoggingZeroSpacingUse, which
        /// AddSequentaly receives as addLast.
        /// </summary>
        private double _minSpacing;

        /// <summary>
        /// Shortest nogging length kept. It is taken from the NoggingStud tool setting and replaced
        /// by the VerticalNoggingStud setting for vertical noggings.
        /// </summary>
        private double _minLengthOfNogging;
        /// <summary>
        /// Direction in which rows are stepped. Horizontal noggings step along the datum plane
        /// bottom-to-top direction, and vertical noggings step along the wall start-to-end
        /// direction.
        /// </summary>
        public XYZ _arrayBottomToTopDirection;
        protected XYZ _frameBottomToTopDirection;
        /// <summary>
        /// Extreme points of the calculated profile along the array direction. For single vertical
        /// noggings outside siding configurations they become the left and right frame side
        /// coordinates.
        /// </summary>
        protected XYZ _lowestP;
        protected XYZ _highestP;
        /// <summary>
        /// The first plane is built from the nogging direction through the highest point, and the
        /// second from the start-to-end and bottom-to-top directions through the same point.
        /// Start-to-max vectors are taken on _tspPlane, and both planes feed FixLowestHighest and
        /// the container extents.
        /// </summary>
        protected Plane _tspPlane, _tspPlane2;

        /// <summary>
        /// Precomputed limits shared by both arrays when they start from different sides. They stay
        /// null otherwise, and GetArrayLimits then builds fresh limits per call.
        /// </summary>
        private ArrayNoggingsLimits _array1Limits;
        private ArrayNoggingsLimits _array2Limits;

        private readonly ConfigurationType _ct;
        /// <summary>
        /// Set by EvaluateFilters when the host fails the structural filter. When true,
        /// CalulateIntermediateValues computes nothing else and the array overload of
        /// CalculateNeededNoggings returns an empty list.
        /// </summary>
        protected bool _skipAllNoggings;
        private FramePolygon _framePolygon;
        protected double _frameHostSlope;
        private NoggingsManager _nm;

        /// <summary>
        /// Takes the bridging mode from nm.Settings.Settings directly, so nm must not be null here,
        /// even though _noggingInfo is read through a null-conditional.
        /// </summary>
        public TwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon,
            TotalFrame frame, ConfigurationType ct)
        {
            _nm = nm;
            _frameHost = frameHost;
            Frame = frame;
            _noggingInfo = nm?.Settings.Settings;
            _ct = ct;
            _noggingBridgingMode = nm.Settings.Settings.GetNoggingBridgingMode();
            _framePolygon = framePolygon;
        }

        /// <summary>
        /// Stores the geometry inputs and the slope, then derives all intermediate values. The
        /// optional filters and the curve transform are forwarded to the FrameAsCurveModel that
        /// builds the blocking profile, and the flags choose split, secondary or extra support stud
        /// handling.
        /// </summary>
        public void InitData(HostObjectProfileInLayer frameHostProfile, List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight, WallFramingManager wallFramingMngr,
            FramingUpdater framingUpdater, 
            Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null,
            bool isSecondaryStudSystem = false, bool isSplitStuds = false, bool addAdditionalSupportStuds = false)
        {
            _frameHostProfile = frameHostProfile;
            _openingBoxes = openingBoxes;
            _openingBoxesRealHeight = openingBoxesRealHeight;
            _frameManager = wallFramingMngr;
            _framingUpdater = framingUpdater;
            _frameHostSlope = Frame.CommonWallFrameInfo.FrameHostSlope;
            CalulateIntermediateValues(additionalHorizontalElementFilter, filterNoggingManagers,
                transformAdditionalSplitCrossedStudsCurve, isSecondaryStudSystem, isSplitStuds, addAdditionalSupportStuds);
        }

        /// <summary>
        /// Order matters here. The filter runs first so skipped hosts build no geometry. Directions
        /// and extreme points need _calculated. Array limits come last because they read _lowestP,
        /// _highestP, _noggingHeight and GetOffset.
        /// </summary>
        private void CalulateIntermediateValues(Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null,
            bool isSecondaryStudSystem = false, bool isSplitStuds = false, bool addAdditionalSupportStuds = false)
        {
          
            EvaluateFilters();
            if (!_skipAllNoggings)
            {
                // The support stud predicate accepts studs created by horizontal opening
                // extension, or every stud when addAdditionalSupportStuds is true. The bridging
                // mode comes from GetUseLongNoggings.
                _blockingProffile = new FrameAsCurveModel(_noggingInfo, _frameHost.Document, Frame,
                                    _frameHostProfile.ProfilePlane, _frameManager,
                                    _framingUpdater, GetUseLongNoggings(), true, false, false, false, true,
                                    x => ExtendOpeningUtils.IsSupportStudFromOpeningHorizontalExtension(x) || addAdditionalSupportStuds, additionalHorizontalElementFilter, filterNoggingManagers, transformAdditionalSplitCrossedStudsCurve);
                // Forces an end segment to be processed when short bays with active bay settings
                // are used and that wall end is set to place noggings inside the join.
                Predicate<EndFrameSegment> makeSureToProcessArray =
                    sideSegment =>
                        _noggingInfo.IsShortBays() && _noggingInfo.BaySettingsAreActive() &&
                        BayCountUtils.IsWallEndSetAsPlaceNoggingsInsideJoin(sideSegment, _noggingInfo.BayPossition);
                _calculated = _blockingProffile.GetCalculated(isSplitStuds, false,
                    isSecondaryStudSystem, makeSureToProcessArray);
             
                CalculateDirectionAndLocationIntermediateValues();
                // When noggings may not cross top or bottom plates to studs, a separate Short-mode
                // profile is calculated and kept in _calculatedForCrossTopBottomToStudCheck for
                // opening-cross checks.
                if (!_noggingInfo.CrossTopBottomToStud)
                {
                    FrameAsCurveModel blokingOuterTSPToCheckOpeningCross = new FrameAsCurveModel(_noggingInfo, _frameHost.Document, Frame,
                        _frameHostProfile.ProfilePlane, _frameManager,
                        _framingUpdater, NoggingBridgingMode.Short);
                    _calculatedForCrossTopBottomToStudCheck = blokingOuterTSPToCheckOpeningCross.GetCalculated(false,
                        false);
                }
                CustomJoinDimensionAnalyzer customJoinDimensionAnalyzer = new CustomJoinDimensionAnalyzer(_nm?.Settings?.Block?.Block,Frame.GetCurrentLayerWidth(), _frameHost.Document);
                _noggingHeight = customJoinDimensionAnalyzer.GetCustomDimension(Frame.CommonWallFrameInfo.FrameV.BottomToTop, Frame.CommonWallFrameInfo.FrameV.Normal);
                // Reads the minimum spacing from the first symbol of the block definition for the
                // current layer width.
                _minSpacing = (_nm?.Settings?.Block?.Block?.Definition?.GetFirstSymbol(_frameHost.Document, Frame.GetCurrentLayerWidth())).GetParameterValueAsDoubleNotNullable("Min Spacing");
                _minLengthOfNogging = Frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.NoggingStud);
                // Vertical noggings replace the minimum length with the VerticalNoggingStud
                // setting.
                if (_noggingInfo.StudsType.IsVerticalNogging())
                {
                    _minLengthOfNogging =
                        Frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalNoggingStud);
                }

                // Runs only after _noggingHeight is known, because the interleaving uses half of
                // it as the margin between arrays.
                CalculateArrayLimitsIfSetFromBothSides();
            }
        }

        /// <summary>
        /// Returns Short whenever LongBayCountManager reports that bays are used for long noggings,
        /// and the configured bridging mode otherwise.
        /// </summary>
        private NoggingBridgingMode GetUseLongNoggings()
        {
            if (LongBayCountManager.UseBaysForLongNoggings(_noggingInfo))
            {
                return NoggingBridgingMode.Short;
            }
            else
            {
                return _noggingBridgingMode;
            }
        }

        /// <summary>
        /// Shared limits are built only when both arrays have a direction, the two directions
        /// differ and both counts are positive. For example, Array1 FromBottom with 3 rows and
        /// Array2 FromTop with 2 rows qualifies, while any array with Number 0 or direction None
        /// leaves both limits null.
        /// </summary>
        protected void CalculateArrayLimitsIfSetFromBothSides()
        {
            if (_noggingInfo.Array1.ArrayDirection != ArrayFromTopBottom.None &&
                _noggingInfo.Array2.ArrayDirection != ArrayFromTopBottom.None &&
                _noggingInfo.Array1.ArrayDirection != _noggingInfo.Array2.ArrayDirection &&
                _noggingInfo.Array1.Number > 0 && _noggingInfo.Array2.Number > 0)
            {
                _array1Limits = GetArrayLimits(_noggingInfo.Array1);
                _array2Limits = GetArrayLimits(_noggingInfo.Array2);
                // The center-point branch caps both arrays at the midpoint between the lowest
                // point and the highest point projected on the array line.
                if (_limitationType == ArrayNoggingsLimitType.LimitToCenterPoint)
                {
                    Line vector = LineUtils.NewLineUnbound(_lowestP, this._arrayBottomToTopDirection);
                    XYZ middlePoint = PointUtils.GetMiddlePoint(this._lowestP, ProjectionUtils.GetPointProjected(vector, _highestP));
                    _array1Limits.MaxPoint = middlePoint;
                    _array2Limits.MaxPoint = middlePoint;
                }
                else if (_limitationType == ArrayNoggingsLimitType.OneFromArray1OneFromArray2)
                {
                    //change arrays if neeeded 
                    //in limits arrays are stored by existing arrays 
                    ArrayNoggings bottomArray = _noggingInfo.Array1;
                    // The limits are stored by array number, so they are reordered here so that
                    // "bottom" names the array that grows from the bottom. ArrayNoggingsLimits is
                    // a reference type, so changes made through these locals update _array1Limits
                    // and _array2Limits.
                    ArrayNoggings topArray = _noggingInfo.Array2;
                    ArrayNoggingsLimits bottomArrayLimits = _array1Limits;
                    ArrayNoggingsLimits topArrayLimits = _array2Limits;
                    if (_noggingInfo.Array1.ArrayDirection.IsFromTop())
                    {
                        bottomArrayLimits = this._array2Limits;
                        topArrayLimits = this._array1Limits;
                        bottomArray = _noggingInfo.Array2;
                        topArray = _noggingInfo.Array1; 
                    }

                    CalculateLimitsFromBothSides(bottomArray, topArray, bottomArrayLimits, topArrayLimits);
                }
            }
        }

        /// <summary>
        /// Fills the directions, the extreme points and the two planes. It must run after
        /// _calculated exists, because the extreme points are measured on it along
        /// _arrayBottomToTopDirection.
        /// </summary>
        protected void CalculateDirectionAndLocationIntermediateValues()
        {
            _frameBottomToTopDirection = _frameManager.DatumPlane.BottomToTop;

            // Vertical noggings run bottom-to-top and their rows advance along the wall.
            // Horizontal noggings run along the wall and their rows advance upward.
            if (_noggingInfo.StudsType.IsVerticalNogging())
            {
                _neededCurveDirection = this._frameManager.DatumPlane.BottomToTop;
                _arrayBottomToTopDirection = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            }
            else
            {
                _neededCurveDirection = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                _arrayBottomToTopDirection = this._frameManager.DatumPlane.BottomToTop;
            }

            // Extreme points of the profile measured along the row direction. The cases below may
            // override them.
            _lowestP = _calculated.GetLowestPoint(_frameHost.Document, _arrayBottomToTopDirection);
            _highestP = _calculated.GetHighestPoint(_frameHost.Document, _arrayBottomToTopDirection);

            // For roof horizontal noggings with any vertical or horizontal offset type, the
            // highest point becomes the highest end point of the top curves rotated by slope but
            // not offset. The points are sorted along the frame bottom-to-top direction, and
            // LastOrDefault yields null when there are no top curves.
            if (GLOBAL_STATE.IsRoof() && _noggingInfo.StudsType.IsHorizontalNogging() &&
                _frameManager.ModifiedByRotateBySlopeButNotByOffsets != null)
            {
                if (_noggingInfo.Array1.OffsetCalculationType.IsVertical() ||
                    _noggingInfo.Array2.OffsetCalculationType.IsVertical() ||
                    _noggingInfo.Array1.OffsetCalculationType.IsHorizontal() ||
                    _noggingInfo.Array2.OffsetCalculationType.IsHorizontal())
                {
                    List<XYZ> topPointsSortedByFrameHost =
                        _frameManager.ModifiedByRotateBySlopeButNotByOffsets.TopCurves.SelectMany(o => o.GetEndPoints())
                            .ToList();
                    topPointsSortedByFrameHost.Sort(new XYZ_ByDirectionComparer(_frameBottomToTopDirection));
                    _highestP = topPointsSortedByFrameHost.LastOrDefault();
                }
            }

            // Single vertical noggings outside siding configurations span the frame from the left
            // side coordinate to the right one instead of the profile extremes.
            if (_noggingInfo.StudsType.IsVerticalNoggingSingle() && !_ct.IsSidingConfiguration())
            {
                XYZ left = TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(_frameManager, FrameSide.Left);
                XYZ right = TotalFrameUtils.GetFrameSideCoordinateAtZeroPossition(_frameManager, FrameSide.Right);

                _lowestP = left;
                _highestP = right;
            }


            // The planes are rebuilt through the final highest point, then FixLowestHighest
            // adjusts both extreme points against them along the row direction.
            _tspPlane = PlaneUtils.NewPlane(_neededCurveDirection, _highestP);
            _tspPlane2 =
                PlaneUtils.NewPlane(Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                    _frameManager.DatumPlane.BottomToTop, _highestP);
            DistanceToPlaneUtils.FixLowestHighest(_arrayBottomToTopDirection, ref _lowestP, ref _highestP, _tspPlane, _tspPlane2);
        }

        /// <summary>
        /// FrameHostStructuralFilter.None leaves _skipAllNoggings false. For example, a Structural
        /// filter on a non-structural host, or a NonStructutral filter on a structural host, sets
        /// it to true.
        /// </summary>
        private void EvaluateFilters()
        {
            if (_noggingInfo.StructuralFilter != FrameHostStructuralFilter.None)
            {
                bool isStructural = _frameHost.ParentHost.IsStructural();
                _skipAllNoggings =
                    (_noggingInfo.StructuralFilter == FrameHostStructuralFilter.Structural && !isStructural) ||
                    (_noggingInfo.StructuralFilter == FrameHostStructuralFilter.NonStructutral && isStructural);
            }
        }

        /// <summary>
        /// Pulls each array's max point back so that the two arrays stop at each other's rows. Both
        /// start points are first moved by their offsets. Each array then advances by its spacing,
        /// and while a row plus half the nogging height still lies before its own max point, the
        /// other array's max is set to that row plus half the height.
        /// </summary>
        private void CalculateLimitsFromBothSides(ArrayNoggings bottomArray, ArrayNoggings topArray,
            ArrayNoggingsLimits bottomArrayLimits, ArrayNoggingsLimits topArrayLimits)
        {
            double bottomArrayOffset = GetOffset(bottomArray);
            double topArrayOffset = GetOffset(topArray);

            // Trace on an axis from 0 to 100 with height 4, bottom offset 10 and top offset 10.
            // The bottom start becomes 10 and the top start becomes 90, while the initial maxima
            // are 100 and 0.
            XYZ bottomStartTemp = bottomArrayLimits.StartPoint + bottomArrayLimits.ArrayDirection * bottomArrayOffset;
            XYZ topStartTemp = topArrayLimits.StartPoint + topArrayLimits.ArrayDirection * topArrayOffset;

            // In the trace, 10 still points toward 100 along the bottom direction, so the top
            // array's max becomes 10. In the same way, the test below sets the bottom max to 90.
            if (VectorUtils.IsVectorsEqual(
                    VectorUtils.GetVector(bottomStartTemp, bottomArrayLimits.MaxPoint),
                    bottomArrayLimits.ArrayDirection))
            {
                topArrayLimits.MaxPoint = bottomStartTemp;
            }

            if (VectorUtils.IsVectorsEqual(
                    VectorUtils.GetVector(topStartTemp, topArrayLimits.MaxPoint),
                    topArrayLimits.ArrayDirection))
            {
                bottomArrayLimits.MaxPoint = topStartTemp;
            }

            // The loop starts at 2 because the first rows were handled above. It runs up to the
            // larger count and advances each array only while that array still has rows. For
            // example, with bottom Number 3 and top Number 2, i=3 moves only the bottom array.
            int maxCount = Math.Max(bottomArray.Number, topArray.Number);
            double allowdLasBottomtLegth = _noggingHeight / 2;
            double allowdLasToptLegth = _noggingHeight / 2;
            // Trace with spacing 20 and half height 2. At i=2 the bottom row reaches 30, so the
            // top max becomes 32, and the top row reaches 70, so the bottom max becomes 68. At i=3
            // the bottom row reaches 50, so the top max becomes 52.
            for (int i = 2; i <= maxCount; i++)
            {
                if (i <= bottomArray.Number)
                {
                    bottomStartTemp += bottomArrayLimits.ArrayDirection * bottomArray.Spacing;
                    if (VectorUtils.IsVectorsEqualOrZero(
                        VectorUtils.GetVector(bottomStartTemp + bottomArrayLimits.ArrayDirection * allowdLasToptLegth, bottomArrayLimits.MaxPoint),
                        bottomArrayLimits.ArrayDirection))
                    {
                        topArrayLimits.MaxPoint =
                            bottomStartTemp + bottomArrayLimits.ArrayDirection * allowdLasBottomtLegth;
                    }
                }

                // When the top array's max has passed the bottom array's max along the bottom
                // direction, the bottom max is moved up to the top max.
                if (VectorUtils.IsPointGreatherThenInVector(
                        topArrayLimits.MaxPoint,
                        bottomArrayLimits.MaxPoint,
                        bottomArrayLimits.ArrayDirection))
                {
                    bottomArrayLimits.MaxPoint = topArrayLimits.MaxPoint;
                }

                if (i <= topArray.Number)
                {
                    topStartTemp += topArrayLimits.ArrayDirection * topArray.Spacing;
                    if (VectorUtils.IsVectorsEqualOrZero(
                            VectorUtils.GetVector(topStartTemp + topArrayLimits.ArrayDirection * allowdLasToptLegth, topArrayLimits.MaxPoint),
                            topArrayLimits.ArrayDirection))
                    {
                        bottomArrayLimits.MaxPoint =
                            topStartTemp + topArrayLimits.ArrayDirection * allowdLasBottomtLegth;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate needed noggings
        /// </summary>
        /// <param name="currentArray"></param>
        /// <param name="arrayNumber"></param>
        /// <returns></returns>
        public virtual List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings currentArray,int arrayNumber=-1)
        {
            // Public entry for one array. The arrayNumber argument (1 or 2, or -1 when unknown)
            // lets siding configurations settle which of the two arrays places the wall end
            // noggings.
            if (_skipAllNoggings)
            {
                return new List<HorizontalFrameSegment>();
            }
            // Limits are resolved before the offset, and GetOffset may set MeasureOffsetsTo on
            // currentArray as a side effect.
            ArrayNoggingsLimits arrayLimit = GetArrayLimits(currentArray);
            
            _currentArrayOffset = GetOffset(currentArray);
            return CalculateNeededNoggings(currentArray, arrayLimit, arrayNumber);
        }

        /// <summary>
        /// Returns the shared limits only when both were precomputed and currentArray equals one of
        /// the two configured arrays. Any other array gets fresh limits from GetArrayLimit.
        /// </summary>
        private ArrayNoggingsLimits GetArrayLimits(ArrayNoggings currentArray)
        {
            if (_array1Limits != null && _array2Limits != null)
            {
                if (currentArray.Equals(this._noggingInfo.Array1))
                {
                    return _array1Limits;
                }
                if (currentArray.Equals(this._noggingInfo.Array2))
                {
                    return _array2Limits;
                }
            }
            return GetArrayLimit(currentArray);
        }

        /// <summary>
        /// Builds start, max and step direction from the array direction. FromBottom runs from
        /// lowest to highest upward, FromMiddle runs from the midpoint to highest, FromTop runs
        /// from highest to lowest downward, and None gets zero vectors. Any other enum value
        /// returns null.
        /// </summary>
        protected virtual ArrayNoggingsLimits GetArrayLimit(ArrayNoggings currentArray)
        {
            ArrayNoggingsLimits limit = null;
            bool isFromBottomWithCenter = currentArray.ArrayDirection.IsFromBottomWithCenter();
            switch (currentArray.ArrayDirection)
            {
                case ArrayFromTopBottom.None:
                    limit = new ArrayNoggingsLimits(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, isFromBottomWithCenter );
                    break;
                case ArrayFromTopBottom.FromBottom:
                case ArrayFromTopBottom.FromHigherElementInPairFromBottom:
                    limit = new ArrayNoggingsLimits(_lowestP, _highestP, _arrayBottomToTopDirection,
                        _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
                case ArrayFromTopBottom.FromMiddle:
                    limit = new ArrayNoggingsLimits(PointUtils.GetMiddlePoint(_lowestP, _highestP), _highestP,
                        _arrayBottomToTopDirection, _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
                case ArrayFromTopBottom.FromTop:
                case ArrayFromTopBottom.FromHigherElementInPairFromTop:
                    limit = new ArrayNoggingsLimits(_highestP, _lowestP,
                        _arrayBottomToTopDirection.Negate(),
                        _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
            }

            return limit;
        }

        /// <summary>
        /// Same as GetArrayLimit but pulls both ends inward by the bottom and top plate heights.
        /// For example, with lowest 0, highest 100, bottom plate 2 and top plate 3, FromBottom
        /// spans 2 to 97, FromMiddle spans 49.5 to 97 and FromTop spans 97 to 2.
        /// </summary>
        private ArrayNoggingsLimits GetArrayLimitIncludeTopBottomPlateB(ArrayNoggings currentArray)
        {
            ArrayNoggingsLimits limit = null;
            double bottomPlateDeltaOldType = PlateFrameExtensionUtils.GetBottomPlateTotalHeight(Frame, _frameManager.FrameHost.Document);
            double topPlateDeltaOldType = PlateFrameExtensionUtils.GetTopPlateTotalHeight(Frame, _frameManager.FrameHost.Document);

            bool isFromBottomWithCenter = currentArray.ArrayDirection.IsFromBottomWithCenter();
            switch (currentArray.ArrayDirection)
            {
                case ArrayFromTopBottom.None:
                    limit = new ArrayNoggingsLimits(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, isFromBottomWithCenter);
                    break;
                case ArrayFromTopBottom.FromBottom:
                case ArrayFromTopBottom.FromHigherElementInPairFromBottom:
                    limit = new ArrayNoggingsLimits(_lowestP + _arrayBottomToTopDirection * bottomPlateDeltaOldType, _highestP + this._arrayBottomToTopDirection.Negate() * topPlateDeltaOldType,
                        _arrayBottomToTopDirection, _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
                case ArrayFromTopBottom.FromMiddle:
                    limit = new ArrayNoggingsLimits(PointUtils.GetMiddlePoint(_lowestP + _arrayBottomToTopDirection * bottomPlateDeltaOldType, _highestP + this._arrayBottomToTopDirection.Negate() * topPlateDeltaOldType),
                        _highestP + this._arrayBottomToTopDirection.Negate() * topPlateDeltaOldType,
                        _arrayBottomToTopDirection, _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
                case ArrayFromTopBottom.FromTop:
                case ArrayFromTopBottom.FromHigherElementInPairFromTop:
                    limit = new ArrayNoggingsLimits(_highestP + this._arrayBottomToTopDirection.Negate() * topPlateDeltaOldType, _lowestP + _arrayBottomToTopDirection * bottomPlateDeltaOldType,
                        _arrayBottomToTopDirection.Negate(),
                        _arrayBottomToTopDirection, isFromBottomWithCenter);
                    break;
            }

            return limit;
        }

        /// <summary>
        /// Chooses one of three paths. It can fill containers row by row, shift the offset by half
        /// the nogging height and recount the rows for siding, or step the array as configured.
        /// Exceptions are caught, and the segments gathered so far are returned.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(ArrayNoggings currentArray,
            ArrayNoggingsLimits arrayLimits,int arrayNumber=-1)
        {
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            try
            {
                // Arrays without a direction place nothing.
                if (currentArray.ArrayDirection == ArrayFromTopBottom.None)
                {
                    return allSegments;
                }
                //when there is no rotate by slope and we user siding systems;
                //we need only wall ends cripples;


                if (_noggingInfo.StudsType.IsVerticalNoggingSingle() &&
                    _noggingInfo.FrameHostJoinTypeFilter != FramingJoins.JoinTypes.WallJoinType.ALL)
                {
                    // For single vertical noggings with a join type filter, a FromBottom array
                    // needs the left wall end to match the filter and a FromTop array needs the
                    // right end to match.
                    bool isArrayPassingWallEndsConnectionFilter = IsArrayPassingWallEndsConnectionFilter(currentArray);
                    if (_ct.IsSidingConfiguration() && arrayNumber != -1)
                    {
                        ArrayNoggings otherArray = _noggingInfo.GetOtherArray(arrayNumber);
                        bool isOtherArrayPassingWallEndsConnectionFilter =
                            IsArrayPassingWallEndsConnectionFilter(otherArray);

                        // When both arrays pass or both fail, only one may place noggings, and the
                        // from-bottom array wins. For example, with both passing, Array1
                        // FromBottom and Array2 FromTop, array 1 stays true while array 2 becomes
                        // false. If neither array runs from the bottom, the flags are left
                        // unchanged.
                        if ((isArrayPassingWallEndsConnectionFilter && isOtherArrayPassingWallEndsConnectionFilter) ||
                            (!isArrayPassingWallEndsConnectionFilter && !isOtherArrayPassingWallEndsConnectionFilter))
                        {
                            if (arrayNumber == 1)
                            {
                                if (currentArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = true;
                                }
                                else if (otherArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = false;
                                }
                            }
                            else
                            {
                                if (otherArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = false;
                                }
                                else if (currentArray.ArrayDirection.IsFromBottom())
                                {
                                    isArrayPassingWallEndsConnectionFilter = true;
                                }
                            }
                        }
                    }

                    // An array rejected by the filter returns an empty list.
                    if (!isArrayPassingWallEndsConnectionFilter)
                    {
                        return allSegments;
                    }
                }

                //determine do we need to fill last segment and make sure to use gap
                //we use last segment nogging to fill until end of trim 
                bool isNeededToFillLast = false;
                // Vertical noggings in siding configurations with placement limits are filled
                // container by container instead of by one array run.
                if (_noggingInfo.StudsType.IsVerticalNogging() && _ct.IsSidingConfiguration() &&
                    _noggingInfo.Limits.PlacementLimits != NoggingPlacementLimits.None)
                {
                    isNeededToFillLast = true;
                }

                //as we work in siding configuration with trims we hide spacings
                //for last we use on of first spacings
                //for first we use "first as stud"
                bool activeNoggingSpacingAsStud = _ct.IsSidingConfiguration();

                // A zero minimum spacing in siding configurations lets AddSequentaly stop without
                // placing a row exactly at the max point.
                bool activeNoggingZeroSpacingUse = false;
                if (_ct.IsSidingConfiguration())
                {
                    activeNoggingZeroSpacingUse = _minSpacing.IsDoublesEqual(0);
                }
                if (!isNeededToFillLast)
                {
                    // These values are saved because the siding branch rewrites the array and the
                    // current offset. Offset, Spacing and the field are restored below, while
                    // Number keeps the recalculated count.
                    double offsetOld = currentArray.Offset;
                    double arrayCurrentOffsetOld = this._currentArrayOffset;
                    double spacingOld = currentArray.Spacing;

                    if (activeNoggingSpacingAsStud)
                    {
                        // The first row is moved by half the nogging height. For example, a
                        // computed offset of 10 with height 4 makes both the array offset and
                        // _currentArrayOffset 12.
                        currentArray.Offset = this._currentArrayOffset + (_noggingHeight / 2);
                        //for instances
                        this._currentArrayOffset += (_noggingHeight / 2);

                        if (_noggingInfo.StudsType.IsVerticalNogging())
                        {
                            // Single vertical siding noggings use the single container calculated
                            // from the frame. When no container is found, nothing is placed.
                            ContainerOfNoggingsCalculator containerOfNoggingsCalculator =
                                new ContainerOfNoggingsCalculator(_frameManager, _frameHost.Document, _frameHostProfile);
                            ContainerOfNoggings container =
                                containerOfNoggingsCalculator.CalculateSingleVerticalContainerFromFrame();
                            // The container's extents replace the limits, then the row count and
                            // spacing are recalculated so the rows fit between them.
                            if (container != null)
                            {
                                ArrayNoggingsLimits arrayLimitsContainer = GetContainerArrayLimits(container, arrayLimits);
                                double newSpacing = currentArray.Spacing;
                                currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(currentArray,
                                    arrayLimitsContainer,
                                    ref newSpacing, _minSpacing);
                                currentArray.Spacing = newSpacing;
                                allSegments = this.AddSequentaly(currentArray, arrayLimitsContainer, activeNoggingZeroSpacingUse);
                            }
                        }
                        else
                        {
                            if (_ct.IsSidingConfiguration())
                            {
                                // Horizontal siding limits exclude the top and bottom plate
                                // heights.
                                arrayLimits = GetArrayLimitIncludeTopBottomPlateB(currentArray);
                            }
                            double newSpacing = currentArray.Spacing;
                            // CalculateNumberOfElements sets the row count and may adjust the
                            // spacing through the ref argument.
                            currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(currentArray, arrayLimits, ref newSpacing,
                                _minSpacing);
                            currentArray.Spacing = newSpacing;
                            allSegments = this.AddSequentaly(currentArray, arrayLimits, activeNoggingZeroSpacingUse);
                        }
                    }
                    else
                    {
                        allSegments = this.AddSequentaly(currentArray, arrayLimits, activeNoggingZeroSpacingUse);
                    }
                    // Restored so that later calls and the other array see the configured values.
                    if (activeNoggingSpacingAsStud)
                    {
                        currentArray.Spacing = spacingOld;
                        currentArray.Offset = offsetOld;
                        this._currentArrayOffset = arrayCurrentOffsetOld;
                    }
                }
                else
                {
                    //calculate row after row per array
                    allSegments = this.AddByContainers(currentArray, arrayLimits, _minSpacing);
                }
            }
            catch
            {
            }

            // The list holds any segments added before an exception.
            return allSegments;
        }

        /// <summary>
        /// Arrays not starting from the bottom or the top, such as FromMiddle, always pass this
        /// filter.
        /// </summary>
        private bool IsArrayPassingWallEndsConnectionFilter(ArrayNoggings currentArray)
        {
            bool isPassing = true;
            if (currentArray.ArrayDirection.IsFromBottom() &&
                _frameManager.Frame.GetLeftEndFrameSegment().JoinType != _noggingInfo.FrameHostJoinTypeFilter)
            {
                isPassing = false;
            }

            if (currentArray.ArrayDirection.IsFromTop() &&
                _frameManager.Frame.GetRightEndFrameSegment().JoinType != _noggingInfo.FrameHostJoinTypeFilter)
            {
                isPassing = false;
            }

            return isPassing;
        }

        /// <summary>
        /// Fills each vertical container separately, restarting every container at the original
        /// offset plus half the nogging height. The segments of later containers are renumbered to
        /// continue the sequence.
        /// </summary>
        private List<HorizontalFrameSegment> AddByContainers(ArrayNoggings currentArray,
            ArrayNoggingsLimits arrayLimits, double minSpacing)
        {
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            try
            {
                ContainerOfNoggingsCalculator containerOfNoggingsCalculator =
                    new ContainerOfNoggingsCalculator(_frameManager, _frameHost.Document, _frameHostProfile);
                List<ContainerOfNoggings> containers = containerOfNoggingsCalculator.CalculateVerticalContainers();

                bool activeNoggingZeroSpacingUse = false;

                double arrayCurrentOffseOld = this._currentArrayOffset;
                double currentArrayOld = currentArray.Offset;
                double spacingOld = currentArray.Spacing;
                int lastNumber = -1;
                // Each container gets its own limits and its own row count, and the array's
                // Spacing carries over from the previous container's recalculation.
                foreach (ContainerOfNoggings container in containers)
                {
                    currentArray.Offset = (currentArrayOld) + (_noggingHeight / 2);
                    //for instances we modify current array offset here
                    this._currentArrayOffset = currentArray.Offset;

                    ArrayNoggingsLimits arrayLimitsContainer = GetContainerArrayLimits(container, arrayLimits);
                    double newSpacing = currentArray.Spacing;
                    currentArray.Number = ContainerOfNoggings.CalculateNumberOfElements(currentArray, arrayLimitsContainer,
                        ref newSpacing, minSpacing);
                    currentArray.Spacing = newSpacing;
                    List<HorizontalFrameSegment> allSegmentsPart = this.AddSequentaly(currentArray, arrayLimitsContainer, activeNoggingZeroSpacingUse);
                    // The first container keeps the numbers from TryAddNogging and records its
                    // count. For example, 3 segments leave lastNumber at 3, and the next
                    // container's 2 segments become 4 and 5. An empty first container makes the
                    // next ones count from 1.
                    if (lastNumber != -1)
                    {
                        allSegmentsPart.ForEach(x => x.Number = ++lastNumber);
                    }
                    else
                    {
                        lastNumber = allSegmentsPart.Count;
                    }

                    allSegments.AddRange(allSegmentsPart);
                }

                currentArray.Spacing = spacingOld;
                currentArray.Offset = currentArrayOld;
                this._currentArrayOffset = arrayCurrentOffseOld;
            }
            catch
            {
            }

            return allSegments;
        }

        /// <summary>
        /// Replaces the start and end with the container's extent along the array direction,
        /// keeping both directions and the limit flag.
        /// </summary>
        private ArrayNoggingsLimits GetContainerArrayLimits(ContainerOfNoggings container,
            ArrayNoggingsLimits arrayLimits)
        {
            
            container.GetMinMaxOfContainer(arrayLimits.ArrayDirection, _tspPlane, _tspPlane2, out XYZ start,out XYZ end);
            return new ArrayNoggingsLimits(start, end,
                arrayLimits.ArrayDirection, arrayLimits.NoggingLeftToRightDirection,
                arrayLimits.LimitIsFromStartToEnd);
        }

        /// <summary>
        /// Places rows one after another. It starts at StartPoint plus the offset, calls
        /// TryAddNogging for each row and advances by the spacing along the layer surface. It stops
        /// when the row count is reached or the max point is passed. With addLast true, the tail is
        /// handled by the last-row cut rules and a final zero-length segment may be appended.
        /// </summary>
        private List<HorizontalFrameSegment> AddSequentaly(ArrayNoggings currentArray,
            ArrayNoggingsLimits arrayLimits, bool addLast)
        {
          
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            try
            {
                //we still cut sidings in some cases;
                bool cutsSidings = (_ct.IsHorizontalSidingConfiguration() ||
                                    _ct.IsSidingNoggings(_noggingInfo.StudsType)) && !_noggingInfo.CutLastRow;
                // When sidings are cut and CutLastRow is off, addLast is cleared, so a row at the
                // max point may still be placed and the extra tail handling is skipped.
                if (cutsSidings)
                {
                    addLast = false;
                }

                double arrayCurrentOffset = _currentArrayOffset;
                double spacing = currentArray.Spacing;

                double spacingOld = currentArray.Spacing;

                // The helper tracks the first spacing and the standard spacing, so the first step
                // can differ from the later ones.
                FirstNoggingSpacingAsStud firstNoggingSpacingAsStud =
                    new FirstNoggingSpacingAsStud(_nm, this._frameManager.Frame, this._frameManager.FrameHost.Document,
                        currentArray, spacing);
                // With AlignWithProjectBasePoint, the offset is recalculated from the limits
                // start, the direction and the spacing. Otherwise the helper adjusts it.
                if (this._noggingInfo.AlignWithProjectBasePoint)
                {
                    arrayCurrentOffset = new AllignNoggingsByBasePoint(_frameHost).RecalculateOffset(arrayCurrentOffset, arrayLimits.StartPoint, arrayLimits.ArrayDirection, spacing);
                }
                else
                {
                    arrayCurrentOffset = firstNoggingSpacingAsStud.RecalculateOffset(_currentArrayOffset);
                }

                // First row position on the limits line.
                XYZ start = arrayLimits.StartPoint + arrayLimits.ArrayDirection * arrayCurrentOffset;

                //logic and code flow goes bad here;
                if (false == _noggingInfo.RotateBySlope)
                {
                    
                    // When noggings are not rotated by slope, the spacing is converted for the
                    // slope. Vertical offset types use RecalculateOffsetByCalculationType, and the
                    // others divide by the cosine. For example, spacing 600 at a 30 degree slope
                    // becomes about 692.8.
                    if (currentArray.OffsetCalculationType.IsVertical())
                    {
                        spacing = currentArray.RecalculateOffsetByCalculationType(spacing, _frameHostSlope);
                    }
                    else
                    {
                        spacing = spacing / DoubleUtilities.SafeCos(_frameHostSlope);
                    }
                    firstNoggingSpacingAsStud.SetStandardSpacing(spacing);
                }
                else
                {
                    // When rotated by slope, the first step comes from the helper, and the
                    // standard spacing is restored after that step.
                    spacing = firstNoggingSpacingAsStud.GetFirstSpacing(currentArray.Offset);
                }

                // Running counter of placed noggings. TryAddNogging returns the updated value, and
                // it numbers the appended final segment.
                int numberOfUnlimited = 0;

                // Container for containers logic
                bool changeDirection =
                    (_ct == ConfigurationType.WoodLog || _ct.IsSidingConfiguration()) &&
                    _noggingInfo.Limits.PlacementLimits == NoggingPlacementLimits.All;

                // A row count of zero or less places nothing.
                if (currentArray.Number > 0)
                {
                    int i = 0;
                    int rowNumber = 0;
                    // True while the start point still lies before the max point along the array
                    // direction.
                    bool addedOne = VectorUtils.GetVectorOnPlane(start, arrayLimits.MaxPoint, _tspPlane)
                        .IsAlmostEqualTo(arrayLimits.ArrayDirection);
                    //sometimes i Siperbeams there is no between beams space;
                    //WE HAVE TO USE OTHER APPROACH TO MAKE SURE WE DO NOT SKIP SOMETHING
                    if (_frameManager.DatumPlane.CurrentArc != null)
                    {
                        // On an arc datum plane, only the side the vector points to is tested, not
                        // exact equality with the direction.
                        addedOne = VectorUtils.GetVectorOnPlane(start, arrayLimits.MaxPoint, _tspPlane)
                            .IsVectorPointingToSide(arrayLimits.ArrayDirection);
                    }

                    // Loop state: changeDir is passed to TryAddNogging after the jump to the max
                    // point; needToAddLastCut, lastSpacing and partOfAddedBefore mark that jump;
                    // rep records that the jump row added nothing.
                    bool changeDir = false;
                    bool needToAddLastCut = false;
                    double lastSpacing = 0;
                    bool partOfAddedBefore = false;
                    bool rep = false;
                    
                    // The loop continues while the start is before the max point. A start exactly
                    // on the max point is used only while addLast is false.
                    while (addedOne ||
                           (VectorUtils.GetVectorOnPlane(
                               start, arrayLimits.MaxPoint,
                               _tspPlane).IsAlmostEqualTo(XYZ.Zero)
                              && !addLast))
                    {
                        int rowStart = rowNumber;
                        // Adds this row's segments to allSegments and advances rowNumber through
                        // the ref argument. The original spacing is passed, not the
                        // slope-corrected one.
                        numberOfUnlimited = BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, spacingOld, _frameHost.Document, _noggingInfo,
                            _neededCurveDirection,
                            _openingBoxes, this._openingBoxesRealHeight,
                            _calculated, allSegments, this._noggingHeight, arrayLimits, this._tspPlane,
                            start, numberOfUnlimited, Frame, _minLengthOfNogging,
                            _blockingProffile, this._calculatedForCrossTopBottomToStudCheck, true,
                            changeDirection, _frameBottomToTopDirection, ref rowNumber,
                            changeDir, GetBoundingPlanesOfPlateIfDiagonal());
                        // After the jump to the max point, rep is true when that extra row added
                        // no segments, so the row is not marked below.
                        if (partOfAddedBefore)
                        {
                            rep = rowStart == rowNumber;
                        }

                        i++;

                        // The first placed row is reported to the helper so it can derive the
                        // later spacing.
                        if (rowNumber == 1 && firstNoggingSpacingAsStud.IsActive())
                        {
                            firstNoggingSpacingAsStud.FirstRowAdded(
                                allSegments.FindAll(x => x.RowNumber == rowNumber));
                        }

                        // Stops as soon as the requested row count is placed.
                        if (i == currentArray.Number)
                        {
                            break;
                        }

                        // Last when the remaining distance is at most one spacing. For example, a
                        // start of 880 with max 1000 and spacing 600 leaves 120, so this row is
                        // the last.
                        bool isLast = IsLast(start, arrayLimits.MaxPoint, arrayLimits.ArrayDirection, 1 * spacing);
                        if (addLast && isLast)
                        {
                            // Tail handling applies when CutLastRow is set, or when this
                            // configuration uses siding noggings.
                            bool activeCutLastSiding = _ct.IsSidingNoggings(_noggingInfo.StudsType);
                            if (_noggingInfo.CutLastRow || activeCutLastSiding)
                            {
                                needToAddLastCut = activeCutLastSiding;
                                lastSpacing = PointUtils.GetDistance(start, arrayLimits.MaxPoint, arrayLimits.ArrayDirection, spacing);
                                bool lastFieldValue = true;
                                if (needToAddLastCut)
                                {
                                    // The cut is the remaining distance minus half the nogging
                                    // height. For example, a remaining 120 with height 40 gives
                                    // 100, which is compared with MinimalSidingWithLastRow.
                                    double lastCut =
                                        lastSpacing - _noggingHeight / 2;
                                    bool isLastCutBigEnaughtToBeAdded = lastCut.IsMoreOrEqual(Frame.CommonWallFrameInfo.ToolsSettings.MinimalSidingWithLastRow);
                                      // A large enough cut with CutLastRow moves the start onto
                                      // the max point and loops once more. The loop condition then
                                      // holds because the vector is zero and addLast is false.
                                      if (isLastCutBigEnaughtToBeAdded && _noggingInfo.CutLastRow)
                                      {
                                            addLast = false;
                                            changeDir = true;
                                            // A remaining distance equal to a full spacing is
                                            // stored as 0.
                                            if (lastSpacing.IsDoublesEqual(spacing)) //special case that is handled here
                                            {
                                                lastSpacing = 0;
                                            }
                                            start = arrayLimits.MaxPoint;
                                            partOfAddedBefore = true;
                                            continue;
                                        }  
                                        // A positive cut below the minimum ends the loop without a
                                        // cut row.
                                        if (lastCut > 0 && lastCut < Frame.CommonWallFrameInfo.ToolsSettings.MinimalSidingWithLastRow && _noggingInfo.CutLastRow)
                                        {
                                            addLast = false;
                                        }

                                  
                                    // Large cuts without CutLastRow mark the row with last set to
                                    // false.
                                    needToAddLastCut = false;
                                    if (isLastCutBigEnaughtToBeAdded && !_noggingInfo.CutLastRow)
                                    {
                                        lastFieldValue = false;
                                    }
                                }
                                //this IF is here to end es loop                          
                                if (needToAddLastCut || !addLast)
                                {
                                    break;
                                }
                                // Only the non-siding CutLastRow path reaches here. It marks the
                                // current row plus the latest segment with lastFieldValue and the
                                // remaining distance, then ends the loop.
                                addLast = false;

                                List<HorizontalFrameSegment> segsRow =
                                    allSegments.FindAll(x => x.RowNumber == rowNumber);
                                segsRow.Add(allSegments.Last());
                                segsRow.ForEach(x =>
                                {
                                    x.last = lastFieldValue;
                                    x.spacing = lastSpacing;
                                });

                                break;
                            }
                        }

                        // On the iteration after the jump, the row placed at the max point is
                        // marked last, with the remaining distance as its spacing.
                        if (needToAddLastCut && !rep)
                        {
                            List<HorizontalFrameSegment> segsRow = allSegments.FindAll(x => x.RowNumber == rowNumber);
                            segsRow.Add(allSegments.Last());
                            segsRow.ForEach(x =>
                            {
                                x.last = true;
                                x.spacing = lastSpacing;
                            });
                        }

                        // With cut sidings, the loop ends once less than one spacing plus half the
                        // nogging height remains, with strict comparison.
                        if (cutsSidings && addedOne && IsLast(start, arrayLimits.MaxPoint,
                                                                                            arrayLimits.ArrayDirection,
                                                                                            1 * (spacing + _noggingHeight / 2), false))
                        {
                            addedOne = false;
                        }
                        else
                        {
                            // Horizontal noggings move with the slope rotation flag set, and
                            // vertical ones without it.
                            bool moveFromRotateToSlope = (!_noggingInfo.StudsType.IsVerticalNogging());
                            start = _frameManager.DatumPlane.OffsetPointOnLayerSurface(start, arrayLimits.ArrayDirection,
                                spacing, moveFromRotateToSlope);
                            // Only the first step can use the first spacing; every later step uses
                            // the standard spacing.
                            spacing = firstNoggingSpacingAsStud.GetStandardSpacing();
                            if (i == currentArray.Number)
                            {
                                break;
                            }

                            // Recomputed for the new start with the same rules as before the loop.
                            addedOne = VectorUtils.GetVectorOnPlane(start, arrayLimits.MaxPoint, _tspPlane)
                                .IsAlmostEqualTo(arrayLimits.ArrayDirection);
                            //sometimes i Siperbeams there is no between beams space;
                            //WE HAVE TO USE OTHER APPROACH TO MAKE SURE WE DO NOT SKIP SOMETHING
                            if (_frameManager.DatumPlane.CurrentArc != null)
                            {
                                addedOne = VectorUtils.GetVectorOnPlane(start, arrayLimits.MaxPoint, _tspPlane)
                                    .IsVectorPointingToSide(arrayLimits.ArrayDirection);
                            }
                        }
                    }
                    // When addLast or the global zero-length setting is on, CutLastRow is set and
                    // rows remain, a zero-length copy of the last segment is appended at the start
                    // point. This happens only if a line half a nogging height back intersects the
                    // profile.
                    try
                    {
                        if (addLast || GLOBAL_SETTINGS.USE_ZERO_LENGTH_SIDING_FOR_ALL)
                        {
                            if (i != currentArray.Number && _noggingInfo.CutLastRow)
                            {
                                // The test line runs along the nogging direction through the start
                                // stepped back by half the nogging height.
                                Line line = LineUtils.NewLineUnbound(start + arrayLimits.ArrayDirection.Negate() * this._noggingHeight / 2,
                                    this._neededCurveDirection);
                                if (this._calculated.GetIntersections(line, true, this._neededCurveDirection, null)
                                        .Count > 0)
                                {
                                    // The clone gets a new number and UID. Both of its end points
                                    // are placed at the start point, keeping their own Z values,
                                    // so it has zero length in plan.
                                    HorizontalFrameSegment hsJson = allSegments.Last();

                                    HorizontalFrameSegment hs = ObjectCopier.CloneXML<HorizontalFrameSegment>(hsJson);
                                    hs.Number = ++numberOfUnlimited;
                                    hs.UID = Guid.NewGuid().ToString();
                                    hs.ProfileCurve.Curve.StartPoint =
                                        new SerializableXYZ(PointUtils.GetXYZWithZ(start, hs.ProfileCurve.GetStartPoint().Z));
                                    hs.ProfileCurve.Curve.EndPoint =
                                        new SerializableXYZ(PointUtils.GetXYZWithZ(start, hs.ProfileCurve.GetEndPoint().Z));
                                    hs.last = true;
                                    hs.spacing = spacingOld;
                                    hs.StartAngleTop = hsJson.StartAngleTop;
                                    hs.Angles = hsJson.Angles;

                                    hs.StartRimAngleWithGround = hsJson.StartRimAngleWithGround;
                                    hs.EndRimAngleWithGround = hsJson.EndRimAngleWithGround;
                                    hs.StartTAngle = hsJson.StartTAngle;
                                    hs.EndTAngle = hsJson.EndTAngle;
                                    hs.EndAngleTop = hsJson.EndAngleTop;
                                    hs.StartAngleBottom = hsJson.StartAngleBottom;
                                    hs.EndAngleBottom = hsJson.EndAngleBottom;
                                    hs.CutStartHeight = hsJson.CutStartHeight;
                                    hs.cutEndHeight = hsJson.cutEndHeight;
                                    hs.StartFlange = hsJson.StartFlange;
                                    hs.LeftLengthen = hsJson.LeftLengthen;
                                    hs.RightLengthen = hsJson.RightLengthen;
                                    hs.StartOffset = hsJson.StartOffset;
                                    hs.EndOffset = hsJson.EndOffset;
                                    hs.StartExtension = hsJson.StartExtension;
                                    hs.EndExtension = hsJson.EndExtension;
                                    // The listed properties are copied from the source segment,
                                    // and the clone takes the next row number.
                                    hs.RowNumber = hsJson.RowNumber + 1;
                                    hs.endFlange = hsJson.endFlange;

                                    hs.JoinsToOnStart = hsJson.JoinsToOnStart;
                                    hs.JoinsToOnEnd = hsJson.JoinsToOnEnd;
                                    allSegments.Add(hs);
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

            return allSegments;
        }

        /// <summary>
        /// Base implementation has no diagonal plate planes. Derived managers can return planes
        /// that TryAddNogging receives for the array rows.
        /// </summary>
        protected virtual TwoBoundingPlanes GetBoundingPlanesOfPlateIfDiagonal()
        {
            return null;
        }

        /// <summary>
        /// Compares the distance along the direction with the allowed length. For example, a
        /// distance of 600 with an allowed 600 is last when equality is allowed and not last
        /// otherwise.
        /// </summary>
        public static bool IsLast(XYZ point, XYZ maxPoint, XYZ arrayDirection, double allowedLastLegth, bool allowEqual = true)
        {
            double dist = PointUtils.GetDistance(point, maxPoint, arrayDirection);
            if (!allowEqual)
            {
                return dist < allowedLastLegth;
            }
            
            return dist < allowedLastLegth || DoubleUtilities.IsDoublesEqual(dist, allowedLastLegth);
        }

        /// <summary>
        /// Places one nogging attempt per main frame line from the vertical free calculator.
        /// CrossTopBottomToStud is set to true on the shared settings, and new segments from wall
        /// end studs take the beam's side flags.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(
            VerticalFreeNoggingCalculator verticalFreeMoggingsCalculator)
        {
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            if (verticalFreeMoggingsCalculator != null)
            {
                // Frame-based creation and end-point splitting apply only when the settings are
                // VerticalFreeNogingInfo. SillHeaderSplitsNoggingsOnEndPoints must then have a
                // value.
                bool createByFrame = _noggingInfo is VerticalFreeNogingInfo &&
                                     (_noggingInfo as VerticalFreeNogingInfo).AddByFrame ==
                                     FrameSource.CurrentFrame;

                bool splitNogginsOnWallEndPoints = (_noggingInfo is VerticalFreeNogingInfo) &&
                                                   (_noggingInfo as VerticalFreeNogingInfo)
                                                       .SillHeaderSplitsNoggingsOnEndPoints.Value;

                // An empty line list returns an empty result.
                List<LineBeamAndSegmentUID> linesForStuds =
                    verticalFreeMoggingsCalculator.GetMainFrameLines(createByFrame);
                if (linesForStuds.Any())
                {
                    _noggingInfo.CrossTopBottomToStud = true;
                    double spacing = 1;
                    XYZ direction = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int number = 0;
                    int rowNumber = 0;
                    bool olnyForFirstLast = false;
                    bool noDir = _noggingInfo.StudsType.IsVerticalNogging() == false;

                    
                    // Unless noggings split on wall end points, opening vertical lines in
                    // _calculated are shortened by 0.05 at each end. The change remains in
                    // _calculated for later calls.
                    if (!splitNogginsOnWallEndPoints)
                    {
                        _calculated.VerticalAndOpenings.Where(x =>
                                !string.IsNullOrWhiteSpace(x.OpeningUid) && x.C is Line)
                            .ForEachExt(x => { x.C = LineUtils.LengthenLine(x.C as Line, -0.05, -0.05); });
                    }
                     
                    // Each line is lengthened at both ends, pushed onto the datum plane and probed
                    // at a point 1 along the start-to-end direction from its middle.
                    foreach (LineBeamAndSegmentUID item in linesForStuds)
                    {
                        Line line = item.SegmentLine;
                        // Top and bottom cripples and trimmers are lengthened by 1 at each end
                        // instead of 0.05.
                        double extend = 0.05;
                        if (item.TypeOfStud.IsTopBottomCripplesAntTrimmers())
                        {
                            extend = 1;
                        }

                        line = line.LengthenLine(extend, extend);
                        line = _frameManager.DatumPlane.PushCurveOnPlane(line, false) as Line;
                        XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(line);
                        // Empty opening box lists are passed, so openings are not checked for
                        // these noggings.
                        XYZ mid = midPoint + direction * 1;
                        int countBefore = allSegments.Count;

                        List<OrientedXYZBox> boxes = new List<OrientedXYZBox>();
                        List<OrientedXYZBox> boxes2 = new List<OrientedXYZBox>();
                       
                        BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, spacing, _frameHost.Document, _noggingInfo, _neededCurveDirection,
                            boxes, boxes2,
                            _calculated, allSegments, this._noggingHeight, direction, this._tspPlane, mid, ref number,
                            Frame, _minLengthOfNogging, _blockingProffile, this._calculatedForCrossTopBottomToStudCheck, line, midPoint, noDir, olnyForFirstLast,
                            _frameBottomToTopDirection, ref rowNumber);
                        // Only segments added for this line receive the settings, and a wall end
                        // stud that produced nothing is skipped.
                        if (allSegments.Count > countBefore &&
                            item.TypeOfStud == StudType.WallEndStud)
                        {
                            try
                            {
                                for (int i = countBefore; i < allSegments.Count; i++)
                                {
                                    HorizontalFrameSegment h = allSegments[i];
                                    h.SetSetting<bool>("RIGHT_SIDE_ROTATE_TYPE", true);
                                    h.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE,
                                        item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                            GLOBAL_PARAMETERS.LEFT_SIDE));
                                    h.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE,
                                        item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                            GLOBAL_PARAMETERS.RIGHT_SIDE));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            return allSegments;
        }

        /// <summary>
        /// Places noggings on stud lines from the horizontal splitter, which may replace
        /// _calculated. New segments record the unsplit source stud, their plate and side flags,
        /// and split markers with half gaps between pieces.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(
            VerticalFreeNoggingsFromHorSplitter verticalFreeMoggingsCalculator)
        {
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            if (verticalFreeMoggingsCalculator != null)
            {
                List<ElementToSplitInfo> linesForStuds =
                    verticalFreeMoggingsCalculator.GetSplitedStudsLines(ref this._calculated);
                if (linesForStuds.Any())
                {
                    double spacing = 1;
                    XYZ direction = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int number = 0;
                    int rowNumber = 0;
                    bool olnyForFirstLast = false;
                    bool noDir = _noggingInfo.StudsType.IsVerticalNogging() == false;
                    // The first-and-last restrictions are switched off on the shared settings, so
                    // every split line can receive noggings.
                    _noggingInfo.ForFirstAndLast = false;
                    _noggingInfo.ExceptFirstAndLast = false;
                    // Opening vertical lines in _calculated are shortened by 0.05 at each end
                    // before placing.
                    _calculated.VerticalAndOpenings.Where(x =>
                            !string.IsNullOrWhiteSpace(x.OpeningUid) && x.C is Line)
                        .ForEachExt(x => { x.C = LineUtils.LengthenLine(x.C as Line, -0.05, -0.05); });
                    // With ridges, each interior top or bottom curve parallel to the bottom-to-top
                    // direction marks a step. The neighbour on one side of the step is shortened
                    // by 0.05 where it meets the step, which leaves a gap there.
                    if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                    {
                        //Searching for sinipcte cuts and adding gap
                        for (int i = 0; i < _calculated.Top.Count; i++)
                        {
                            if (i != 0 && i != _calculated.Top.Count - 1 &&
                                VectorUtils.IsVectorsEqualAnySide(_calculated.Top[i].C.GetVectorOfCurve(),
                                    Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                            {
                                // For top curves, an upward step shortens the end of the previous
                                // curve, and a downward step shortens the start of the next one.
                                // The bottom loop mirrors this.
                                bool pointingUp = VectorUtils.GetVector(_calculated.Top[i - 1].C.GetEndPoint(1), _calculated.Top[i + 1].C.GetEndPoint(0)).IsVectorPointingToSide(Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                                if (pointingUp)
                                {
                                    _calculated.Top[i - 1].C = CurveUtils.LenthenCurve(_calculated.Top[i - 1].C, 0, -0.05);
                                }
                                else
                                {
                                    _calculated.Top[i + 1].C = CurveUtils.LenthenCurve(_calculated.Top[i + 1].C, -0.05, 0);
                                }
                            }
                        }

                        for (int i = 0; i < _calculated.Bottom.Count; i++)
                        {
                            if (i != 0 && i != _calculated.Bottom.Count - 1 &&
                                VectorUtils.IsVectorsEqualAnySide(_calculated.Bottom[i].C.GetVectorOfCurve(),
                                    Frame.CommonWallFrameInfo.FrameV.BottomToTop))
                            {
                                bool pointingUp = VectorUtils.GetVector(_calculated.Bottom[i - 1].C.GetEndPoint(1), _calculated.Bottom[i + 1].C.GetEndPoint(0)).IsVectorPointingToSide(Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                                if (pointingUp)
                                {
                                    _calculated.Bottom[i + 1].C = CurveUtils.LenthenCurve(_calculated.Bottom[i + 1].C, -0.05, 0);
                                }
                                else
                                {
                                    _calculated.Bottom[i - 1].C = CurveUtils.LenthenCurve(_calculated.Bottom[i - 1].C, 0, -0.05);
                                }
                            }
                        }
                    }
                    // Each line is lengthened by 1 at both ends and probed beside its midpoint,
                    // like the vertical free overload.
                    foreach (ElementToSplitInfo item in linesForStuds)
                    {
                        Line line = item.SegmentLine;
                        line = line.LengthenLine(1 ,1);
                        line = _frameManager.DatumPlane.PushCurveOnPlane(line, false) as Line;
                        XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(line);
                        XYZ mid = midPoint + direction * 1;
                        int countBefore = allSegments.Count;
                        BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, spacing, _frameHost.Document, _noggingInfo, _neededCurveDirection,
                            _openingBoxes, _openingBoxesRealHeight,
                            _calculated, allSegments, this._noggingHeight, direction, this._tspPlane, mid, ref number,
                            Frame, _minLengthOfNogging, _blockingProffile, this._calculatedForCrossTopBottomToStudCheck, line, midPoint, noDir, olnyForFirstLast,
                            _frameBottomToTopDirection, ref rowNumber);
                        // Only segments created for this line, from countBefore onward, get the
                        // settings below.
                        if (allSegments.Count > countBefore)
                        {
                            if (item.TypeOfStud == StudType.WallEndStud)
                            {
                                try
                                {
                                    for (int i = countBefore; i < allSegments.Count; i++)
                                    {
                                        HorizontalFrameSegment h = allSegments[i];
                                        h.SetSetting<bool>("RIGHT_SIDE_ROTATE_TYPE", true);
                                        h.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE,
                                            item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                                GLOBAL_PARAMETERS.LEFT_SIDE));
                                        h.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE,
                                            item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                                GLOBAL_PARAMETERS.RIGHT_SIDE));
                                    }
                                }
                                catch
                                {
                                }
                            }

                            

                            // Records the unsplit source segment UID, the beam number, the stud
                            // type UID and any custom item that stands for the beam.
                            try
                            {
                                for (int i = countBefore; i < allSegments.Count; i++)
                                {
                                    HorizontalFrameSegment h = allSegments[i];
                                    h.SetSerializedSetting<string>("SplitedStudOriginalUnsplitedSegmentUID", item.SegmentUID);
                                    h.SetSerializedSetting<string>("SplitedStudOriginalUnsplitedSegmentBeamNumberInSegment", this.Frame.GetBeamNumberInSegment(item.SegmentBeamUID, this._frameHost.Document));
                                    if (item.SegmentBeam != null)
                                    {
                                        h.SetSerializedSetting<string>("SplitedStudOriginalUnsplitedStudTypeUID", item.SegmentBeam.Symbol.UniqueId);
                                    }
                                    if (item.CustomItemRepresentingBeam != null)
                                    {
                                        h.SetSetting<ItemInJoinVm>("SplitedStudOriginalCustomItemRepresentingBeam", item.CustomItemRepresentingBeam);
                                    }
                                   
                                }
                            }
                            catch
                            {
                            }

                            // For example, 3 pieces from one stud with gap 10 give the following:
                            // piece 0 has FM_START and Split End with 5; piece 1 has both splits
                            // with 5; piece 2 has FM_END and Split Start with 5.
                            try
                            {
                                for (int i = countBefore; i < allSegments.Count; i++)
                                {
                                    HorizontalFrameSegment h = allSegments[i];
                                    // Only the first piece takes FM_START and only the last takes
                                    // FM_END, both from the beam's TOP_BOTTOM_PLATE parameter.
                                    if (i == countBefore)
                                    {
                                        h.SetSetting<bool>(GLOBAL_PARAMETERS.FM_START,
                                            item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                                GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE));
                                    }

                                    if (i == allSegments.Count - 1)
                                    {
                                        h.SetSetting<bool>(GLOBAL_PARAMETERS.FM_END,
                                            item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                                GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE));
                                    }
                                    
                                    // Split flags appear only when a line produced more than one
                                    // piece, and gaps only when split gaps are enabled.
                                    if (i != countBefore && (allSegments.Count - countBefore) > 1)
                                    {
                                        h.SetSetting<bool>("Split Start", true);
                                        if (GLOBAL_STATE.IsSplitGapsEnabled())
                                        {
                                            h.SetSetting<double>(GLOBAL_PARAMETERS.SPLIT_GAP_START, item.Gap / 2);
                                        }
                                    }

                                    if (i != allSegments.Count - 1 && (allSegments.Count - countBefore) > 1)
                                    {
                                        h.SetSetting<bool>("Split End", true);
                                        if (GLOBAL_STATE.IsSplitGapsEnabled())
                                        {
                                            h.SetSetting<double>(GLOBAL_PARAMETERS.SPLIT_GAP_END, item.Gap / 2);
                                        }
                                    }

                                    h.SetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE,
                                        item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                            GLOBAL_PARAMETERS.LEFT_SIDE));
                                    h.SetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE,
                                        item.SegmentBeam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                                            GLOBAL_PARAMETERS.RIGHT_SIDE));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            return allSegments;
        }

        /// <summary>
        /// Places a nogging attempt on one given curve, probed beside its midpoint. A null curve or
        /// an exception returns the list gathered so far.
        /// </summary>
        public List<HorizontalFrameSegment> CalculateNeededNoggings(Curve curve)
        {
            List<HorizontalFrameSegment> allSegments = new List<HorizontalFrameSegment>();
            try
            {
                if (curve != null)
                {
                    double spacing = 1;
                    XYZ direction = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    int number = 0;
                    int rowNumber = 0;
                    bool olnyForFirstLast = false;
                    bool noDir = _noggingInfo.StudsType.IsVerticalNogging() == false;

                    // The curve is pushed onto the datum plane before its midpoint is taken.
                    curve = _frameManager.DatumPlane.PushCurveOnPlane(curve, false);
                    XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(curve);
                    XYZ mid = midPoint + direction * 1;
                    BlockingUpdater.TryAddNogging(_frameManager.DatumPlane, _framePolygon, spacing, _frameHost.Document, _noggingInfo, _neededCurveDirection,
                        _openingBoxes, _openingBoxesRealHeight,
                        _calculated, allSegments, this._noggingHeight, direction, this._tspPlane, mid, ref number,
                        Frame, _minLengthOfNogging, _blockingProffile, this._calculatedForCrossTopBottomToStudCheck, curve, midPoint, noDir, olnyForFirstLast,
                        _frameBottomToTopDirection, ref rowNumber, null, true);
                }
            }
            catch
            {
            }

            return allSegments;
        }

        /// <summary>
        /// Builds the distance from the limits start to the first row. First the stored offset is
        /// recalculated for the slope and the block's slope addition is added. Plate attachment
        /// then replaces that value with the plate height, and the measure-to delta is added. A
        /// level delta and the single vertical as-stud fix are applied last.
        /// </summary>
        public double GetOffset(ArrayNoggings arrayNoggings, double externalSlope = 0)
        {
            double currentLayerWidth = Frame.GetCurrentLayerWidth();
            double offset = arrayNoggings.Offset;
          
            // Recalculated by the array's offset calculation type using the host slope.
            offset = arrayNoggings.RecalculateOffsetByCalculationType(offset, Frame.CommonWallFrameInfo.FrameHostSlope);
            // The block's first item adds an offset that depends on the slope, the first symbol
            // and its Rotate90 setting.
            CustomJoinItemWithType item =  _nm?.Settings?.Block?.Block?.Definition?.Items?.ToList().FirstOrDefault();
            if (item != null)
            {
                offset +=
                    arrayNoggings.GetAdditionalOffsetBySlope(Frame.CommonWallFrameInfo.FrameHostSlope,
                        _nm.Settings.Block.Block.Definition.GetFirstSymbol(this._frameHost.Document, currentLayerWidth),
                        item.JoinItemDefinition.Rotate90);
            }

            //By slope if wall is rotate by slope.
            double slope = this.Frame.CommonWallFrameInfo.FrameHostSlope;
            // A non-zero externalSlope replaces the host slope for the delta steps only.
            if (DoubleUtilities.IsDoublesEqual(externalSlope, 0) == false)
            {
                slope = externalSlope;
            }

            // Attaching to a plate side sets MeasureOffsetsTo on the array and replaces the
            // accumulated offset with the plate height. For example, a bottom plate of 90 on a
            // flat frame gives 90 plus the bottom delta.
            if (arrayNoggings.AttachToTopBottomPlateSide)
            {
                if (arrayNoggings.ArrayDirection.IsFromBottom())
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Bottom;
                    offset = PlateFrameExtensionUtils.GetBottomPlateTotalHeight(this.Frame, _frameHost.Document);
                    // A plate not rotated by slope has its height divided by the cosine of the
                    // host slope.
                    if (!Frame.IsBottomRotateBySlope())
                    {
                        offset /= DoubleUtilities.SafeCos(Frame.CommonWallFrameInfo.FrameHostSlope);
                    }
                }
                else if (arrayNoggings.ArrayDirection.IsFromTop())
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Top;
                    offset = PlateFrameExtensionUtils.GetTopPlateTotalHeight(this.Frame, _frameHost.Document);
                    if (!Frame.IsTopRotateBySlope())
                    {
                        offset /= DoubleUtilities.SafeCos(Frame.CommonWallFrameInfo.FrameHostSlope);
                    }
                }
                else
                {
                    arrayNoggings.MeasureOffsetsTo = MeasureTo.Center;
                }

                offset += this.GetMeasureToDeltaInVector(arrayNoggings, slope);
            }
            else
            {
                offset += this.GetMeasureToDeltaInVector(arrayNoggings, slope);
            }

            // The level delta applies only when the array reports that recalculation is needed and
            // a manager exists.
            if (arrayNoggings.IsOffsetTypeRecalculationNeeded(Frame, currentLayerWidth) && _nm != null)
            {
                offset = arrayNoggings.ApplyOffsetLevelDelta(currentLayerWidth,slope, arrayNoggings, _nm.Settings.Settings.ExternalInternalType, offset);
            }

            // Single vertical noggings with as-stud spacing and offset get their offset corrected
            // by the helper.
            if (_noggingInfo.StudsType.IsVerticalNoggingSingle() && arrayNoggings.AsStudSpacingAndOffset)
            {
                offset = FirstNoggingSpacingAsStud.FixOffset(_nm, arrayNoggings, offset);
            }
            

            return offset;
        }


        /// <summary>
        /// When offsets are measured vertically and noggings are not rotated by slope, the delta is
        /// divided by the cosine of the slope.
        /// </summary>
        private double GetMeasureToDeltaInVector(ArrayNoggings arrayNoggings, double slope = 0)
        {
            double retVal = GetMeasureToDeltaInVector(arrayNoggings, _nm?.Settings?.Block?.Block, this.Frame, this._frameHost?.Document);

            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.Vertically && !_nm.Settings.Settings.RotateBySlope)
            {
                retVal = retVal / DoubleUtilities.SafeCos(slope);
            }

            return retVal;
        }

        /// <summary>
        /// Returns 0 for Center. Otherwise it returns the block's signed distance from its centre,
        /// from GetDistanceFromCenter, toward the measured face. Exceptions also yield 0.
        /// </summary>
        public static double GetMeasureToDeltaInVector(ArrayNoggings arrayNoggings, CustomConnectionBase block, TotalFrame frame, Document doc)
        {
            double retVal = 0;
            try
            { 
                if (arrayNoggings.MeasureOffsetsTo != MeasureTo.Center)
                { 
                    CustomJoinDimensionAnalyzer hcjdb = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), doc);
                    hcjdb.GetDistanceFromCenter(frame.CommonWallFrameInfo.FrameV.BottomToTop , frame.CommonWallFrameInfo.FrameV.Normal, out double top, out double bot);
                    // Bottom measurement adds bot for from-bottom arrays and subtracts it for
                    // others. Top measurement subtracts top for from-bottom arrays and adds it for
                    // others. For example, bot 20 on a FromBottom array gives +20.
                    if (arrayNoggings.MeasureOffsetsTo == MeasureTo.Bottom)
                    {
                        if (arrayNoggings.ArrayDirection.IsFromBottom())
                        {
                            return bot;
                        }
                        else
                        {
                            return -bot;
                        }
                    }
                    else
                    {
                        if (arrayNoggings.ArrayDirection.IsFromBottom())
                        {
                            return -top;
                        }
                        else
                        {
                            return top;
                        }
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }
    }
}
