/*
 * Computes where each member of a custom framing join sits: it walks the join definition's groups
 * in order, resolves one family symbol per group, and for every item derives an offset along x
 * from a shared origin and an offset across the current layer. Analyze, reached through AnalyzeEnd
 * or AnalyzeT, and AnalyzeZZ share the same placement rules: GetLocalZero handles x and
 * GetYTranslation handles the layer direction. Running state, such as the previous item's end and
 * the start of the current group, feeds each next item's position. Axes and connection data live
 * in fields, so they must be set before placement; AnalyzeEnd and AnalyzeT set them themselves,
 * and AnalyzeZZ relies on whatever was set earlier.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry.Comparers;
using EltaTo.CompoundStructureExtensions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// An instance keeps the axes, connection vector, connecting layer width and core planes from
    /// its last setup call, and later analyses on the same instance reuse them unless they are
    /// overwritten.
    /// </summary>
    public class CustomJoinAnalyzer
    {
        /// <summary>
        /// Resolves the family symbol and its B and H sizes for each group; a non-null provider
        /// passed to either constructor replaces this default.
        /// </summary>
        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider =
            new FamilySymbolAndDimensionDataProvider();

        /// <summary>
        /// Definition.Items lists the groups in placement order, and each group's
        /// JoinItemDefinition.Count gives how many items it places.
        /// </summary>
        private readonly CustomConnectionBase _customConnection;
        /// <summary>
        /// Null when built with the width-and-document constructor, which turns off the connecting
        /// wall lookup in InitData.
        /// </summary>
        private readonly WallFramingManager _wallFramingManager;
        private readonly Document _doc;
        /// <summary>
        /// Applied to symbol sizes along x; the constructor substitutes the identity when none is
        /// given, so it is never null after construction.
        /// </summary>
        private readonly Func<double, double> _xAxisDistanceTransform;
        /// <summary>
        /// Applied to symbol sizes along y and to the current layer width, with the identity as the
        /// default.
        /// </summary>
        private readonly Func<double, double> _yAxisDistanceTransform;
        /// <summary>
        /// Layer width after the y transform; every face-based y placement in GetYTranslation
        /// measures from half of this value.
        /// </summary>
        private readonly double _currentLayerWidth;
        /// <summary>
        /// Same width without the y transform, handed to the symbol lookup.
        /// </summary>
        private readonly double _currentLayerWidthForSymbolDepth;
        /// <summary>
        /// Width of the connecting wall's layer, used untransformed as an x distance by the Side2,
        /// Center, ExternalSide2 and opposite-side positions; it stays 0 until AnalyzeEnd finds a
        /// connecting wall or AnalyzeT supplies it.
        /// </summary>
        private double _connectingLayerWidth;
        private XYZ _xAxis;
        private XYZ _yAxis;
        /// <summary>
        /// Direction from the current layer toward the connection; the Automatic,
        /// OppositeSideOfConnectedWall and OutsideNearConnectedWall cases of GetYTranslation read
        /// it, so it must be set before those run.
        /// </summary>
        private XYZ _externalToConnectionAxis;
        /// <summary>
        /// Two planes at the faces of the connecting wall's core, set only when AnalyzeEnd finds a
        /// connecting wall; while it is null the core-aligned cases of GetLocalZero keep the
        /// positional value.
        /// </summary>
        private TwoBoundingPlanes _connectingCorePlanes;

        /// <summary>
        /// When set, replaces the whole y size computation in GetDimensionInYAxis, including the
        /// rotation choice and the y transform.
        /// </summary>
        private Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> _yAxisSymbolSizeRecalculator;

        /// <summary>
        /// Reads the current layer width from the framing manager's profile and the document from
        /// its host, then keeps the manager so InitData can look up the connecting wall.
        /// </summary>
        public CustomJoinAnalyzer(CustomConnectionBase customConnection, 
            WallFramingManager wallFramingManager, 
            Func<double,double> xAxisDistanceTransform = null, 
            Func<double,double> yAxisDistanceTransform = null, 
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null) : 
            this(customConnection, wallFramingManager.FrameHostProfile.GetCurrentLayerWidth(), 
                    wallFramingManager.FrameHost.DirectFrameHost.Document,
                    xAxisDistanceTransform, 
                    yAxisDistanceTransform,
                    familySymbolAndDimensionProvider)
        {
            _wallFramingManager = wallFramingManager;
        }

        public CustomJoinAnalyzer(CustomConnectionBase customConnection, double currentLayerWidth, Document doc,
            Func<double,double> xAxisDistanceTransform = null, 
            Func<double,double> yAxisDistanceTransform = null,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _customConnection = customConnection;
            _currentLayerWidth = currentLayerWidth;
            // Kept before the transform below so the symbol lookup sees the raw width.
            _currentLayerWidthForSymbolDepth = currentLayerWidth;
            _doc = doc;
            _xAxisDistanceTransform = xAxisDistanceTransform;
            _yAxisDistanceTransform = yAxisDistanceTransform;
            if (_xAxisDistanceTransform == null)
            {
                _xAxisDistanceTransform = dist => dist;
            }
            if (_yAxisDistanceTransform == null)
            {
                _yAxisDistanceTransform = dist => dist;
            }
            // Example: with a transform that doubles distances, a width of 0.5 becomes 1 here
            // while the symbol-depth copy stays 0.5.
            _currentLayerWidth = _yAxisDistanceTransform(_currentLayerWidth);
            // A null argument keeps the default provider rather than clearing it.
            if(familySymbolAndDimensionProvider != null)
            {
                FamilySymbolAndDimensionProvider = familySymbolAndDimensionProvider;
            }
        }

        /// <summary>
        /// Passing null restores the transform-based y size.
        /// </summary>
        public void SetYAxisSymbolSizeRecalculator(Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> yAxisSymbolSizeRecalculator)
        {
            _yAxisSymbolSizeRecalculator = yAxisSymbolSizeRecalculator;
        }

        /// <summary>
        /// Public so callers of AnalyzeZZ can set the connection direction, which otherwise only
        /// AnalyzeEnd and AnalyzeT assign.
        /// </summary>
        public XYZ ExternalToConnectionAxis
        {
            get { return _externalToConnectionAxis; }
            set { _externalToConnectionAxis = value; }
        }

        /// <summary>
        /// Runs only with a framing manager whose host's parent is a Wall and with a wall end other
        /// than -1; otherwise every connection field keeps its earlier value.
        /// </summary>
        private void InitData(int wallEnd)
        {
            if (_wallFramingManager?.FrameHost.ParentHost is Wall connectingWall && 
                wallEnd != -1)
            {
                // The out wall is the wall found at that end; when none is found, the y axis
                // stands in for the connection direction, which is why InitAxis must run first.
                _externalToConnectionAxis = 
                    WallConnectionUtilities.GetVectorOfConnectingWall(connectingWall, wallEnd, 0.03, out var wall);
                if (wall != null)
                {
                    // Only the out width is kept; the returned curve is discarded.
                    _wallFramingManager.FrameHostProfile.GetCurrentLayerCurve(wall, out _connectingLayerWidth);

                    var connectedCoreInfo = HostObjectProfileUtilities.GetCoreLayerCurve(wall, out var connectedCoreWidth);
                    // Each plane lies half the core width from the core curve's start, one facing
                    // along the wall orientation and one against it, so together they bound the
                    // core thickness.
                    _connectingCorePlanes = new TwoBoundingPlanes();

                    _connectingCorePlanes.Plane1 = PlaneUtils.NewPlane(wall.Orientation, connectedCoreInfo.GetEndPoint(0) + wall.Orientation * connectedCoreWidth / 2);
                    _connectingCorePlanes.Plane2 = PlaneUtils.NewPlane(wall.Orientation.Negate(), connectedCoreInfo.GetEndPoint(0) + wall.Orientation.Negate() * connectedCoreWidth / 2);
                }
                else
                {
                    _externalToConnectionAxis = _yAxis;
                }
            }

        }

        /// <summary>
        /// Placement at a wall end: axes first, then connection data from the wall at wallEnd, then
        /// the group walk.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeEnd(XYZ zero, XYZ xAxis, XYZ yAxis, int wallEnd)
        {
            InitAxis(xAxis, yAxis);
            InitData(wallEnd);

            return Analyze(zero, xAxis);
        }

        /// <summary>
        /// Placement for a T join, where the caller supplies the connection direction and
        /// connecting layer width instead of a wall lookup; core planes are not touched, so any
        /// left by an earlier AnalyzeEnd remain.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeT(XYZ zero, XYZ xAxis, XYZ yAxis, XYZ fromCurrentToConnecting,
            double connectingLayerWidth)
        {
            InitAxis(xAxis, yAxis);
            InitData(fromCurrentToConnecting, connectingLayerWidth);

            return Analyze(zero, xAxis);
        }

        /// <summary>
        /// Returns one entry per item in definition order; any exception is swallowed and the
        /// entries built so far are returned.
        /// </summary>
        private List<CustomJoinItemAnalyzed> Analyze(XYZ zero, XYZ xAxis)
        {
            var possitions = new List<CustomJoinItemAnalyzed>();
            try
            {
                // previousEnd is where the last placed item ends along x and seeds Standart
                // positions; previousGroupZero is the start of the first item of the last group
                // not joined with its previous one; previousGroupFirstEnd holds the start of the
                // current group's first item.
                var nextItemStart = zero;
                var previousEnd = zero;
                var previousGroupZero = zero;
                var previousGroupFirstEnd = zero;
                var start = 0;
                // Notified of each group start, each item's y translation and the end of each
                // item, in that order; a fresh one is made for every call.
                var yRotatedJoinCalculator = new CustomJoinYRotatedJoinToPreviousCalculator();
                // Collects each finished group's x span; GetLast reads it for the InternalSide1
                // and ExternalSide1 positions.
                var previouslyAnalysedInfo = new CustomJoinAnalysisInfo();

                for (var i = 0; i < _customConnection.Definition.Items.Count; i++)
                {
                    var currentGroup = _customConnection.Definition.Items[i];

                    yRotatedJoinCalculator.OnNewGroupStart(currentGroup);
                    // One symbol per group, so every item in a group has the same size.
                    var fs = GetItemSymbol(currentGroup);

                    for (var j = 0; j < currentGroup.JoinItemDefinition.Count; j++)
                    {
                        // Index counts across all groups from 0, while IndexInGroup is 1-based.
                        var item = new CustomJoinItemAnalyzed()
                        {
                            Item = currentGroup,
                            Symbol = fs,
                            Index = start++,
                            GroupIndex = i,
                            IndexInGroup = j + 1
                        };

                        var localZero = GetLocalZero(previousEnd, currentGroup, previousGroupZero, zero, fs, _customConnection.Definition, i, j, previouslyAnalysedInfo);

                        // Keeps only the signed component of the local zero along the x axis.
                        item.TranslationFromZeroXAxis = xAxis * zero.GetDistanceInVerctorWithSign(localZero, xAxis);
                        var yTranslation = GetYTranslation(currentGroup, fs, j);
                        item.IsExternalInternal = yTranslation.IsExternalInternal;

                        yRotatedJoinCalculator.OnYTranslationCalculated(currentGroup, j, yTranslation);
                        item.TranslationFromXAxisToYAxis = yTranslation.TranslationToCenter;

                        possitions.Add(item);

                        // Brace items take no length along x, so their start and end collapse to
                        // their center; other items span half their x size each way, for example a
                        // center at 3 with x size 2 gives start 2 and end 4.
                        if (currentGroup.JoinItemDefinition.IsDiagonalBraceGroup)
                        {
                            nextItemStart = zero + item.TranslationFromZeroXAxis;

                            previousEnd = zero + item.TranslationFromZeroXAxis;

                        }
                        else
                        {
                            nextItemStart = zero + item.TranslationFromZeroXAxis - xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                            previousEnd = zero + item.TranslationFromZeroXAxis + xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        }

                        //Begining of the group

                        if (j == 0 && currentGroup.JoinItemDefinition.AllignType != JoinItemAllignType.JoinWithPrevious)
                        {
                            // Only the first item of a group not joined with its previous resets
                            // this, so a chain of JoinWithPrevious groups all line up with the
                            // start of the last group that is not one.
                            previousGroupZero = nextItemStart;
                        }

                        // Called after every item, not only after the last item of the group.
                        yRotatedJoinCalculator.OnNewGroupEnd(currentGroup, j, yTranslation);

                        //End of the group
                        if (j == 0)
                        {
                            // Start of the group's first item, paired below with the end of its
                            // last item.
                            previousGroupFirstEnd = nextItemStart;
                        }
                        if (j == currentGroup.JoinItemDefinition.Count - 1)
                        {
                            // Records the group's span once its last item is placed; a group with
                            // Count 0 records nothing.
                            previouslyAnalysedInfo.OnGroupDrawEnd(previousGroupFirstEnd, previousEnd, currentGroup);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return possitions;
        }

        /// <summary>
        /// Passes the untransformed current width and the connecting width so the provider can size
        /// the symbol's depth.
        /// </summary>
        public FamilySymbolAndDimensionData GetItemSymbol(CustomJoinItemWithType groupItem)
        {
            return FamilySymbolAndDimensionProvider.GetCustomItemSymbol(groupItem, _doc, _currentLayerWidthForSymbolDepth, _connectingLayerWidth);
        }

        private void InitData(XYZ fromCurrentToConnecting, double connectingLayerWidth)
        {
            _externalToConnectionAxis = fromCurrentToConnecting;
            _connectingLayerWidth = connectingLayerWidth;
        }

        /// <summary>
        /// Must precede any placement: GetLocalZero and GetYTranslation read these fields, not the
        /// axes passed to Analyze or AnalyzeZZ.
        /// </summary>
        public void InitAxis(XYZ xAxis, XYZ yAxis)
        {
            _yAxis = yAxis;
            _xAxis = xAxis;
        }

        /// <summary>
        /// Returns the point where this item's center sits along x. Side and center positions
        /// measure from zero, Standart from previousEnd, and the Side1 positions from recorded
        /// group spans; the align type may then override that point.
        /// </summary>
        private XYZ GetLocalZero(XYZ previousEnd, CustomJoinItemWithType currentGroup, XYZ previousGroupZero, XYZ zero, FamilySymbolAndDimensionData fs,CustomConnectionBaseBase joinDefinition, int groupIndex, int indexInGroup,
            CustomJoinAnalysisInfo previouslyAnalysedInfo)
        {
            var first = previousEnd;
            var count = currentGroup.JoinItemDefinition.Count;
            var spacing = currentGroup.JoinItemDefinition.Spacing;
            // For non-center positions only the item at index 0 gets the group's spacing; center
            // positions add it to every item.
            if(indexInGroup != 0 && !currentGroup.JoinItemDefinition.Position.IsCenter())
            {
                spacing = 0;
            }

            // Unrotated items lie side by side along x, offset by their index times the x size.
            if (!currentGroup.JoinItemDefinition.Rotate90)
            {
                switch (currentGroup.JoinItemDefinition.Position)
                {
                    case JoinItemPossition.Standart:
                        if (currentGroup.JoinItemDefinition.IsDiagonalBraceGroup)
                        {
                            // Brace items are placed by their center point with no half size.
                            first = first + _xAxis * spacing;
                        }
                        else
                        {
                            // Example: previous end at 0, x size 2 and spacing 1 give a center at
                            // 2, so the item spans 1 to 3 after the gap.
                            first = first + _xAxis * (GetDimensionInXAxis(currentGroup, fs) / 2 + spacing);
                        }
                        break;
                    case JoinItemPossition.InternalSide1:
                        var internalSide1Start = zero + _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        // Packs items toward +x from the point GetLast returns; item i centers i
                        // and a half x sizes past it.
                        first = previouslyAnalysedInfo.GetLast(currentGroup, zero) + _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2 + _xAxis * (indexInGroup * GetDimensionInXAxis(currentGroup, fs) + spacing);
                        break;
                    case JoinItemPossition.InternalSide2:
                        // Packs the group toward the far edge of the connecting layer so the last
                        // item ends at that width. Example: width 10, x size 2, Count 3 and no
                        // spacing give centers at 5, 7 and 9.
                        first = zero + _xAxis * (_connectingLayerWidth - GetDimensionInXAxis(currentGroup, fs) / 2) + _xAxis.Negate() * ((count - (indexInGroup + 1)) * GetDimensionInXAxis(currentGroup, fs) + spacing);
                        break;
                    case JoinItemPossition.ExternalSide1:
                        var externalSide1Start = zero - _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        // Mirror of InternalSide1: items pack toward -x, so the last item's center
                        // lies half an x size before the point GetLast returns.
                        first = previouslyAnalysedInfo.GetLast(currentGroup, zero) - _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2 + _xAxis.Negate() * ((count - (indexInGroup + 1)) * GetDimensionInXAxis(currentGroup, fs) + spacing);
                        break;
                    case JoinItemPossition.ExternalSide2:
                        // Starts just beyond the connecting layer's far edge and runs on toward
                        // +x.
                        first = zero + _xAxis * (_connectingLayerWidth + GetDimensionInXAxis(currentGroup, fs) / 2) + _xAxis * (indexInGroup * GetDimensionInXAxis(currentGroup, fs) + spacing);
                        break;
                    // These three cases spread the group about zero, about the connecting layer's
                    // far edge, and about its middle.
                    case JoinItemPossition.CenterSide1:
                        first = ItemTopLeftPointCenterPositioning(currentGroup, fs, zero, indexInGroup) + _xAxis * spacing;
                        break;
                    case JoinItemPossition.CenterSide2:
                        first = ItemTopLeftPointCenterPositioning(currentGroup, fs, zero + _xAxis * _connectingLayerWidth, indexInGroup) + _xAxis * spacing;
                        break;
                    case JoinItemPossition.Center:
                        first = ItemTopLeftPointCenterPositioning(currentGroup, fs, zero + _xAxis * _connectingLayerWidth / 2, indexInGroup) + _xAxis * spacing;
                        break;
                    case JoinItemPossition.ConnectedLayerOppositeSideCenter:
                        // Starts one connecting layer width behind zero and runs toward +x.
                        first = zero - _xAxis * _connectingLayerWidth + _xAxis * (indexInGroup * GetDimensionInXAxis(currentGroup, fs) + spacing);
                        break;
                }
            }
            else
            {
                // Rotated items are stacked across the layer by GetYTranslation, so every item of
                // a group shares one x position here.
                switch (currentGroup.JoinItemDefinition.Position)
                {
                    case JoinItemPossition.Standart:
                        double startMoveInPositiveX = GetDimensionInXAxis(currentGroup, fs) / 2;
                        if(currentGroup.JoinItemDefinition.IsDiagonalBraceGroup)
                        {
                            startMoveInPositiveX = 0;
                        }
                        if (indexInGroup == 0)
                        {
                            first = first + _xAxis * (startMoveInPositiveX + spacing);
                        }
                        else
                        {
                            // previousEnd is the earlier item's center plus half the x size here,
                            // so subtracting half returns the same center.
                            first = first - _xAxis * startMoveInPositiveX;
                        }
                        break;
                    case JoinItemPossition.InternalSide1:
                        var internalSide1Start = zero + _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        first = previouslyAnalysedInfo.GetLast(currentGroup, zero) + _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2 + _xAxis * spacing;
                        break;
                    case JoinItemPossition.InternalSide2:
                        first = zero + _xAxis * (_connectingLayerWidth - GetDimensionInXAxis(currentGroup, fs) / 2) + _xAxis.Negate() * spacing;
                        break;
                    case JoinItemPossition.ExternalSide1:
                        var externalSide1Start = zero - _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        first = previouslyAnalysedInfo.GetLast(currentGroup, zero) - _xAxis * GetDimensionInXAxis(currentGroup, fs) / 2 + _xAxis.Negate() * spacing;
                        break;
                    case JoinItemPossition.ExternalSide2:
                        first = zero + _xAxis * (_connectingLayerWidth + GetDimensionInXAxis(currentGroup, fs) / 2)  + _xAxis * spacing;
                        break;
                    // With rotation, the center positions skip the spreading and use the reference
                    // point itself.
                    case JoinItemPossition.CenterSide1:
                        first = zero + _xAxis * spacing;
                        break;
                    case JoinItemPossition.CenterSide2:
                        first = zero + _xAxis * _connectingLayerWidth + _xAxis * spacing;
                        break;
                    case JoinItemPossition.Center:
                        first = zero + _xAxis * _connectingLayerWidth / 2 + _xAxis * spacing;
                        break;
                    case JoinItemPossition.ConnectedLayerOppositeSideCenter:
                        first = zero - _xAxis * _connectingLayerWidth + _xAxis * spacing;
                        break;
                }
            }

            // Custom switch

            if (currentGroup.JoinItemDefinition.AllignType ==JoinItemAllignType.JoinWithPrevious && indexInGroup == 0)
            {
                // The first item of a JoinWithPrevious group starts where the last independent
                // group started, replacing the position chosen above; later items keep their
                // positional value.
                first = previousGroupZero;
                first = first + _xAxis * (GetDimensionInXAxis(currentGroup, fs) / 2 + spacing);
            }
            if (currentGroup.JoinItemDefinition.AllignType == JoinItemAllignType.JoinCoreInside
                || currentGroup.JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithCoreOutside)
            {
                if (_connectingCorePlanes != null)
                {
                    var connectionCore = _connectingCorePlanes.Plane1;
                    bool isFirstGroup = groupIndex == 0;
                    // The plane farther from zero is used, with Plane1 on a tie, except for the
                    // first group, which takes the other plane.
                    if (ProjectionUtils.PointProjectionOnPlane(_connectingCorePlanes.Plane2, zero).DistanceTo(zero) >
                        ProjectionUtils.PointProjectionOnPlane(_connectingCorePlanes.Plane1, zero).DistanceTo(zero))
                    {
                        connectionCore = _connectingCorePlanes.Plane2;
                        if (isFirstGroup)
                        {
                            connectionCore = _connectingCorePlanes.Plane1;
                        }
                    }
                    else if (isFirstGroup)
                    {
                        connectionCore = _connectingCorePlanes.Plane2;
                    }

                    // Projection moves the point onto the chosen core face; the offsets below
                    // place item i's center (2i+1) half x sizes from that face, so x size 2 puts
                    // index 0 at 1 and index 1 at 3.
                    first = ProjectionUtils.PointProjectionOnPlane(connectionCore, first);
                    // CoreOutside sends the first group toward -x and later groups toward +x;
                    // CoreInside does the reverse.
                    if (currentGroup.JoinItemDefinition.AllignType == JoinItemAllignType.JoinWithCoreOutside)
                    {
                        if (isFirstGroup)
                        {
                            first = first - _xAxis * (((indexInGroup + 1) * 2 - 1) * GetDimensionInXAxis(currentGroup, fs) / 2)
                                      + _xAxis.Negate() * spacing;
                        }
                        else
                        {
                            first = first + _xAxis *
                                (((indexInGroup + 1) * 2 - 1) * GetDimensionInXAxis(currentGroup, fs) / 2) + _xAxis * spacing;
                        }
                    }
                    else
                    {
                        if (isFirstGroup)
                        {
                            first = first + _xAxis *
                                    (((indexInGroup + 1) * 2 - 1) * GetDimensionInXAxis(currentGroup, fs) / 2) + _xAxis * spacing;
                        }
                        else
                        {
                            first = first - _xAxis * (((indexInGroup + 1) * 2 - 1) * GetDimensionInXAxis(currentGroup, fs) / 2)
                                      + _xAxis.Negate() * spacing;
                        }
                    }


                }
            }

            if (currentGroup.JoinItemDefinition.AllignType == JoinItemAllignType.AttachToNext)
            {
                // The last group has no next group, so AttachToNext there keeps the positional
                // value.
                if (joinDefinition.Items.Count > groupIndex + 1)
                {
                    int nextGroupIndex = groupIndex + 1;
                    var nextGroup = joinDefinition.Items[nextGroupIndex];
                    var nextGroupItems = new List<Tuple<XYZ, FamilySymbolAndDimensionData>>();
                    for (int i = 0; i < nextGroup.JoinItemDefinition.Count; i++)
                    {
                        // Symbols for the next group come straight from its type definition, not
                        // through the provider, and their positions are computed recursively with
                        // the current running state.
                        var fsNextGroup = new FamilySymbolAndDimensionData(nextGroup.TypeDefinition.GetSymbol(_doc,_currentLayerWidthForSymbolDepth));
                        nextGroupItems.Add(new Tuple<XYZ, FamilySymbolAndDimensionData>(
                            GetLocalZero(previousEnd, nextGroup, previousGroupZero, zero, fsNextGroup,
                                joinDefinition, nextGroupIndex, i, previouslyAnalysedInfo), fsNextGroup));
                    }

                    // Takes the first next item after ordering by the x-direction comparer; an
                    // empty next group gives null and leaves the value unchanged.
                    var firstNextItem = nextGroupItems.OrderBy(x => x.Item1, new XYZ_ByDirectionComparer(_xAxis)).FirstOrDefault();
                    
                    if (firstNextItem != null)
                    {
                        // Puts this item's far edge against that item's near edge. Example: next
                        // center 10, next x size 2 and this x size 4 give 7, so this item ends at
                        // 9, where the next begins.
                        first = firstNextItem.Item1 + _xAxis.Negate() *
                                GetDimensionInXAxis(nextGroup, firstNextItem.Item2) / 2
                                + _xAxis.Negate() *
                                GetDimensionInXAxis(currentGroup, fs) / 2;
                        // Items after the first also shift along y by half the y size per index.
                        first = first + _xAxis.Negate() * spacing
                                + _yAxis * indexInGroup * GetDimensionInYAxis(currentGroup,fs) / 2;
                    }
                }
            }

            return first;
        }

        /// <summary>
        /// Spreads a group's items about centerPoint along x, alternating sides; dim is half the x
        /// size.
        /// </summary>
        private XYZ ItemTopLeftPointCenterPositioning(CustomJoinItemWithType item, FamilySymbolAndDimensionData fs, XYZ centerPoint, int indexInGroup)
        {
            XYZ res;
            var dim = GetDimensionInXAxis(item, fs) / 2;
            // Odd count: index 0 sits on the center, index 1 one full x size toward -x, and index
            // 2 one full x size toward +x.
            if (item.JoinItemDefinition.Count % 2 == 1)
            {
                // 1 side is the figure x axis
                // 2. side is negative x axis
                if (indexInGroup == 0)
                {
                    res = centerPoint;
                }
                else if (indexInGroup % 2 == 1)
                {
                    int count = (indexInGroup + 1) / 2; // 0 // 2
                    res = centerPoint + _xAxis.Negate() * (dim + dim + (count - 1) * dim);
                }
                else
                {
                    int count = ((indexInGroup + 1) - 1) / 2; // 1 // 3
                    res = centerPoint + _xAxis * (dim + dim - (count - 1) * dim);
                }
            }
            else // even
            {
                // 1 side is the figure x axis
                // 2. side is negative x axis
                if (indexInGroup % 2 == 0)
                {
                    // Even count: index 0 centers half an x size toward -x and index 1 half an x
                    // size toward +x, so the pair meets at the center.
                    int count = (indexInGroup + 1 + 1) / 2; // 0 // 2
                    res = centerPoint + _xAxis.Negate() * (dim + (count - 1) * dim);
                }
                else
                {
                    int count = ((indexInGroup + 1)) / 2; // 1 // 3
                    res = centerPoint + _xAxis * (dim + (count - 1) * dim);
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the offset from the x axis line to the item's center across the layer, plus
        /// start, end and side data where set; the rotated branch stacks items by index, and the
        /// unrotated branch puts every item of a group at one offset.
        /// </summary>
        private RotatedYCustomJoinItemTranslations GetYTranslation(CustomJoinItemWithType itemInJoin,
            FamilySymbolAndDimensionData fs,
             int indexInGroup)
        {
            var translation = new RotatedYCustomJoinItemTranslations(itemInJoin.JoinItemDefinition.RotatedPosition);
            if (itemInJoin.JoinItemDefinition.Rotate90)
            {
                // Here the item's y size is the stacking step, not a gap.
                var spacing = GetDimensionInYAxis(itemInJoin, fs);
                // Center of the item at this index when items are stacked from a face; a y size of
                // 2 gives 1, 3 and 5 for indices 0, 1 and 2.
                var itemTranslation = spacing * (indexInGroup + 0.5d);
                switch (itemInJoin.JoinItemDefinition.RotatedPosition)
                {
                    case JoinItemRotatedPositionType.External:

                        // Stacks inward from the +y face. Example: layer width 10 and y size 2 put
                        // index 0 at 4 and index 1 at 2.
                        translation.TranslationToCenter = _yAxis * (_currentLayerWidth / 2 - itemTranslation);
                        // Each case passes the direction in which successive items of the group
                        // advance.
                        translation.SetStartEndFromCenter(spacing, _yAxis.Negate());
                        break;
                    case JoinItemRotatedPositionType.ExternalOutside:

                        // Stacks outward beyond the +y face.
                        translation.TranslationToCenter = _yAxis * (_currentLayerWidth / 2 + itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _yAxis);

                        break;
                    case JoinItemRotatedPositionType.Automatic:
                    case JoinItemRotatedPositionType.AutomaticDepthByJoining:

                        // Like External, but measured from the face toward the connection; it also
                        // records which side that is relative to y.
                        translation.TranslationToCenter = _externalToConnectionAxis * (_currentLayerWidth / 2 - itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _externalToConnectionAxis.Negate());
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis);

                        break;
                    case JoinItemRotatedPositionType.OppositeSideOfConnectedWall:

                        // Stacks inward from the face opposite the connection.
                        translation.TranslationToCenter = _externalToConnectionAxis.Negate() * (_currentLayerWidth / 2 - itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _externalToConnectionAxis);
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis.Negate());

                        break;
                    case JoinItemRotatedPositionType.Internal:

                        // Stacks inward from the -y face.
                        translation.TranslationToCenter = _yAxis.Negate() * (_currentLayerWidth / 2 - itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _yAxis);

                        break;
                    case JoinItemRotatedPositionType.InternalOutside:

                        translation.TranslationToCenter = _yAxis.Negate() * (_currentLayerWidth / 2 + itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _yAxis.Negate());

                        break;
                    case JoinItemRotatedPositionType.OutsideNearConnectedWall:

                        // Stacks outward beyond the face toward the connection.
                        translation.TranslationToCenter = _externalToConnectionAxis * (_currentLayerWidth / 2 + itemTranslation);
                        translation.SetStartEndFromCenter(spacing, _externalToConnectionAxis);
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis);

                        break;
                    case JoinItemRotatedPositionType.Center:

                        // Spreads the group about the layer's middle with the same alternating
                        // pattern used along x.
                        var ytop = ItemTopLeftPointCenterPositioningYAxis(itemInJoin, fs, XYZ.Zero, indexInGroup);
                        translation.TranslationToCenter = ytop - XYZ.Zero;
                        break;
                    case JoinItemRotatedPositionType.CenterExternal:

                        // Stacks from the layer's middle toward +y without setting start and end.
                        translation.TranslationToCenter = _yAxis * (itemTranslation);
                        break;
                    case JoinItemRotatedPositionType.CenterInternal:

                        translation.TranslationToCenter = _yAxis.Negate() * itemTranslation;

                        break;

                }
            }
            else
            {
                // Unrotated: the item sits against the chosen face, half its y size inside it or
                // beyond it, and its index plays no part; the center cases assign nothing in this
                // branch.
                switch (itemInJoin.JoinItemDefinition.RotatedPosition)
                {
                    case JoinItemRotatedPositionType.External:

                        translation.TranslationToCenter = _yAxis * (_currentLayerWidth / 2 - GetDimensionInYAxis(itemInJoin, fs) / 2);

                        break;
                    case JoinItemRotatedPositionType.ExternalOutside:

                        translation.TranslationToCenter = _yAxis * (_currentLayerWidth / 2 + GetDimensionInYAxis(itemInJoin, fs) / 2);

                        break;
                    case JoinItemRotatedPositionType.Automatic:
                    case JoinItemRotatedPositionType.AutomaticDepthByJoining:

                        translation.TranslationToCenter = _externalToConnectionAxis * (_currentLayerWidth / 2 - GetDimensionInYAxis(itemInJoin, fs) / 2);
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis);

                        break;
                    case JoinItemRotatedPositionType.OppositeSideOfConnectedWall:

                        translation.TranslationToCenter = _externalToConnectionAxis.Negate() * (_currentLayerWidth / 2 - GetDimensionInYAxis(itemInJoin, fs) / 2);
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis.Negate());

                        break;
                    case JoinItemRotatedPositionType.Internal:

                        translation.TranslationToCenter = _yAxis.Negate() * (_currentLayerWidth / 2 - GetDimensionInYAxis(itemInJoin, fs) / 2);

                        break;
                    case JoinItemRotatedPositionType.InternalOutside:

                        translation.TranslationToCenter = _yAxis.Negate() * (_currentLayerWidth / 2 + GetDimensionInYAxis(itemInJoin, fs) / 2);

                        break;
                    case JoinItemRotatedPositionType.OutsideNearConnectedWall:

                        translation.TranslationToCenter = _externalToConnectionAxis * (_currentLayerWidth / 2 + GetDimensionInYAxis(itemInJoin, fs) / 2);
                        translation.SetIsExternalInternal(_yAxis, _externalToConnectionAxis);

                        break;
                }
            }

            return translation;
        }

        /// <summary>
        /// Same alternating spread as ItemTopLeftPointCenterPositioning, along y with half the y
        /// size.
        /// </summary>
        private XYZ ItemTopLeftPointCenterPositioningYAxis(CustomJoinItemWithType item, FamilySymbolAndDimensionData fs, XYZ centerPoint, int indexInGroup)
        {
            XYZ res;
            var dim = GetDimensionInYAxis(item, fs) / 2;
            if (item.JoinItemDefinition.Count % 2 == 1)
            {
                // 1 side is the figure y axis
                // 2. side is negative y axis
                if (indexInGroup == 0)
                {
                    res = centerPoint;
                }
                else if (indexInGroup % 2 == 1)
                {
                    int count = (indexInGroup + 1) / 2; // 0 // 2
                    res = centerPoint + _yAxis.Negate() * (dim + dim + (count - 1) * dim);
                }
                else
                {
                    int count = ((indexInGroup + 1) - 1) / 2; // 1 // 3
                    res = centerPoint + _yAxis * (dim + dim - (count - 1) * dim);
                }
            }
            else // even
            {
                // 1 side is the figure y axis
                // 2. side is negative y axis
                if (indexInGroup % 2 == 0)
                {
                    int count = (indexInGroup + 1 + 1) / 2; // 0 // 2
                    res = centerPoint + _yAxis.Negate() * (dim + (count - 1) * dim);
                }
                else
                {
                    int count = ((indexInGroup + 1)) / 2; // 1 // 3
                    res = centerPoint + _yAxis * (dim + (count - 1) * dim);
                }
            }

            return res;
        }

        /// <summary>
        /// A rotated item's H lies along x, otherwise its B; either one passes through the x
        /// transform.
        /// </summary>
        public double GetDimensionInXAxis(CustomJoinItemWithType itemInJoin, FamilySymbolAndDimensionData fs)
        {
            if (itemInJoin.JoinItemDefinition.Rotate90)
            {
                return _xAxisDistanceTransform(fs.H);
            }
            return _xAxisDistanceTransform(fs.B);
        }

        /// <summary>
        /// Mirror of the x size: B when rotated, else H, through the y transform, unless a
        /// recalculator is set, whose result is used as is.
        /// </summary>
        private double GetDimensionInYAxis(CustomJoinItemWithType itemInJoin, FamilySymbolAndDimensionData fs)
        {
            if(_yAxisSymbolSizeRecalculator != null)
            {
                return _yAxisSymbolSizeRecalculator(itemInJoin, fs);
            }
            if (itemInJoin.JoinItemDefinition.Rotate90)
            {
                return _yAxisDistanceTransform(fs.B);
            }
            return _yAxisDistanceTransform(fs.H);
        }

        /// <summary>
        /// Same placement walk as Analyze without the y-rotated join calculator, but it also
        /// records each item's center, start and end points. It sets up no axes or connection data,
        /// so it uses whatever InitAxis, the property or an earlier analysis left; exceptions are
        /// swallowed and the entries built so far are returned.
        /// </summary>
        public List<CustomJoinItemAnalyzedData> AnalyzeZZ(XYZ zero, XYZ xAxis)
        {
            List<CustomJoinItemAnalyzedData> possitions = new List<CustomJoinItemAnalyzedData>();
            try
            {
                var nextItemStart = zero;
                var previousEnd = zero;
                var previousGroupZero = zero;
                var previousGroupFirstEnd = zero;
                var previouslyAnalysedInfo = new CustomJoinAnalysisInfo();

                var start = 0;
                for (var i = 0; i < _customConnection.Definition.Items.Count; i++)
                {
                    var currentGroup = _customConnection.Definition.Items[i];

                    var fs = GetItemSymbol(currentGroup);

                    for (var j = 0; j < currentGroup.JoinItemDefinition.Count; j++)
                    {
                        var item = new CustomJoinItemAnalyzedData()
                        {
                            Item = currentGroup,
                            Symbol = fs,
                            Index = start++,
                        };


                        var localZero = GetLocalZero(previousEnd, currentGroup, previousGroupZero, zero, fs, _customConnection.Definition, i, j, previouslyAnalysedInfo);

                        item.TranslationFromZeroXAxis = xAxis * zero.GetDistanceInVerctorWithSign(localZero, xAxis);
                        var yTranslation = GetYTranslation(currentGroup, fs, j);
                        item.TranslationFromXAxisToYAxis = yTranslation.TranslationToCenter;
                        item.IsExternalInternal = yTranslation.IsExternalInternal;

                        possitions.Add(item);

                        // Start and end are set for every item here, and brace groups then
                        // collapse both to the center.
                        previousEnd = zero + item.TranslationFromZeroXAxis + xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        // MidPoint keeps the full local point, including any y shift from
                        // AttachToNext, while TranslationFromZeroXAxis holds only its x component.
                        item.MidPoint = localZero;
                        item.EndPoint = previousEnd;
                        item.StartPoint = zero + item.TranslationFromZeroXAxis - xAxis * GetDimensionInXAxis(currentGroup, fs) / 2;
                        nextItemStart = item.StartPoint;
                        if (currentGroup.JoinItemDefinition.IsDiagonalBraceGroup)
                        {
                            nextItemStart = zero + item.TranslationFromZeroXAxis;
                            item.StartPoint = nextItemStart;
                            previousEnd = zero + item.TranslationFromZeroXAxis;
                        }

                        //Begining of the group

                        if (j == 0 && currentGroup.JoinItemDefinition.AllignType != JoinItemAllignType.JoinWithPrevious)
                        {
                            previousGroupZero = nextItemStart;
                        }

                        //End of the group
                        if (j == 0)
                        {
                            previousGroupFirstEnd = nextItemStart;
                        }
                        if (j == currentGroup.JoinItemDefinition.Count - 1)
                        {
                            previouslyAnalysedInfo.OnGroupDrawEnd(previousGroupFirstEnd, previousEnd, currentGroup);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return possitions;
        }

        /// <summary>
        /// Reads the value from the custom connection without adjusting it.
        /// </summary>
        public double GetFirstItemSpacing()
        {
            return _customConnection.GetFirstItemSpacing();
        }
    }
}
