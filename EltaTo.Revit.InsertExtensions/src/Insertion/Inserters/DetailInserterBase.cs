/*
 * Turns a smart-detail rule into placed family instances on one host element. InsertDetails first
 * sets the rule and its family symbol. The layouter then produces points or lines along curves of
 * the host. Each point is searched toward host faces to find a face and a location, and the
 * results are grouped by search direction. Each group passes through the point validator, is
 * placed on its face, and is then connected to the host element found at the placed location.
 * Subclasses decide how line details are placed and which ElementHost owns a given point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Insertion.Validators;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Spliting;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails;
using TransformationUtils = EltaTo.ElementUtils.TransformationUtils;
using EltaTo.Revit.InsertExtensions.Common.EqualityComparers;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    /// <summary>
    /// Base detail inserter class, which insert Point and Line based details,
    /// using <see cref="IDetailsLayouter"/> and <see cref="ElementHost"/> classes for inserting
    /// </summary> 
    public abstract class DetailInserterBase : IDetailInserter
    {
        /// <summary>
        /// Host whose curves, faces and searching directions drive every layout and face search;
        /// the constructor rejects null for it.
        /// </summary>
        protected ElementHostBase _elementHostBase;
        /// <summary>
        /// Rule in effect, set by SetRule; every insertion method reads it, so SetRule must have
        /// run before them.
        /// </summary>
        protected SDRule _currentRule;
        /// <summary>
        /// Symbol resolved from the current rule's FamilySymbolId; it is placed for both point and
        /// line details.
        /// </summary>
        protected FamilySymbol _familySymbol;
        protected Document _doc;

        /// <summary>
        /// Produces the points or lines that are later searched toward faces; it is called only
        /// from InsertDetails.
        /// </summary>
        protected IDetailsLayouter _layouter;

        // Validations
        protected IInsertionValidator _pointInsertionValidator;
        //Compare
        protected IEqualityComparer<XYZ> _pointEqualityComparer;
        //Property
        protected double _faceSearchingDistance => _elementHostBase.HeightCurve.Length + _elementHostBase.WidthCurve.Length + _elementHostBase.LengthCurve.Length;

        /// <summary>
        /// Only the host is null-checked here; the validator starts as EmptyValidator, so
        /// PointInsertionValidator is never null unless a subclass writes the field directly.
        /// </summary>
        public DetailInserterBase(
            ElementHostBase elementHostBase,
            Document doc,
            IDetailsLayouter layouter)
        {
            if (elementHostBase == null)
            {
                throw new ArgumentNullException(nameof(elementHostBase), "ElementHostBase connot be null");
            }

            _elementHostBase = elementHostBase;
            _layouter = layouter;
            _doc = doc;
            PointInsertionValidator = new EmptyValidator();
            _pointEqualityComparer = new PointEqualityComparer();
        }

        /// <summary>
        /// Method for inserting detail.
        /// This is abstract method for extending insertion funcionality.
        /// If you wnat to inserte Detail by some diffrent strategy,
        /// you can inhreit from this class and overide this methode
        /// </summary>
        /// <param name="line">Line for insertion</param>
        /// <param name="familySymbol">Family symbol for inserting</param>
        public abstract IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections);

        /// <summary>
        /// Method for getting element host
        /// </summary>
        protected abstract ElementHost GetElementHost(XYZ insertionPoint);

        /// <summary>
        /// Inserts Details in bunch of points produced by <see cref="IDetailsLayouter.LayoutPoints(Line))"/>.
        /// In this methode <see cref="ElementHostSolid.GetFaceSearchingLine(XYZ, XYZ)"/> and <see cref="ElementHostSolid.GetFarestFace(Line, out XYZ)"/> methods
        /// are getting calling for each point in layouted points. 
        /// </summary>
        /// <param name="rule"></param>
        /// <returns>Inserted details</returns>        
        /// <exception cref="ArgumentNullException"></exception>
        public IEnumerable<DetailInsertion> InsertDetails(SDRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule), "SDRule connot be null");
            }

            // For MEP hanger tools, top/bottom connection rules on a vertical MepHost produce
            // nothing, and the rule is not even set.
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
                && rule.ConnTypeSettings.ConnectionType.IsTopBottom())
            {
                if (_elementHostBase is MepHost mepHost 
                    && mepHost.IsVertical())
                {
                    return [];
                }
            }

            // Must run first: it sets _currentRule and activates the family symbol that every later step
            // reads.
            SetRule(rule);

            // Collects every placed detail of all branches; this list is returned as is, and it
            // may be empty.
            List<DetailInsertion> insertionds = [];
            // Point rules choose their layout by connection type: 2D and SW connections lay out on
            // faces, and every other case uses the layout line and array line.
            if (rule.IsPointBased())
            {
                IEnumerable<PointDetailInsertion> layoutedDetails = null;
                // Logic for spliting only for special case
                if (rule.ConnTypeSettings.ConnectionType.IsValidConnection())
                {
                    //2D Workaround
                    if (rule.ConnTypeSettings.ConnectionType == ConnectionType.UseConnectionType2D || rule.ConnTypeSettings.ConnectionType == ConnectionType.SW)
                    {
                        // With Both, the same layout is run once for the Right face and once for
                        // the Left face, and each batch is searched only in its own location, so a
                        // point count of n gives up to 2n details.
                        if (rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.Both)
                        {
                            layoutedDetails = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve, Location.Right);
                            insertionds.AddRange(InsertDetail(layoutedDetails, Location.Right));
                            layoutedDetails = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve, Location.Left);
                            insertionds.AddRange(InsertDetail(layoutedDetails, Location.Left));
                        }
                        else
                        {
                            // For side point rule, to be possible to get right distance between tilted beam.
                            if(rule.ConnTypeSettings.ConnectionType==ConnectionType.SW)
                            {
                                // SW lays out across the height and width curves instead of the
                                // length curve, as the comment above explains.
                                layoutedDetails = _layouter.LayoutPointsOnFace(_elementHostBase.HeightCurve, _elementHostBase.WidthCurve, rule.XAxis.Location);

                                GetLayoutLine();
                                GetArrayLine();

                                var is2DDetails = InsertDetail(layoutedDetails);
                                insertionds.AddRange(is2DDetails);
                            }
                            else
                            {
                                layoutedDetails = _layouter.LayoutPointsOnFace(_elementHostBase.LengthCurve, _elementHostBase.WidthCurve, rule.XAxis.Location);

                                GetLayoutLine();
                                GetArrayLine();

                                var is2DDetails = InsertDetail(layoutedDetails);
                                insertionds.AddRange(is2DDetails);
                            }
                        }
                    }
                    else
                    {
                        // Please dont remove this line, because for post laoding rule we dont have line refrences!
                        var locationLine = GetLayoutLine();
                        var arrayLine = GetArrayLine();
                        // ToList materializes the layout, so the lazy InsertDetail below
                        // enumerates the points once and does not call the layouter again.
                        layoutedDetails = _layouter.LayoutPoints(locationLine, arrayLine).ToList();
                        var insertedDetails = InsertDetail(layoutedDetails);
                        insertionds.AddRange(insertedDetails);
                    }
                }
                else
                {
                    // Please dont remove this line, because for post laoding rule we dont have line refrences!
                    var locationLine = GetLayoutLine();
                    var arrayLine = GetArrayLine();          
                    layoutedDetails = _layouter.LayoutPoints(locationLine, arrayLine).ToList();

                    var insertedDetails = InsertDetail(layoutedDetails);
                    insertionds.AddRange(insertedDetails);                
                }
            }
            else if (rule.IsLineBasedRule())
            {
                // Line rules get their lines from the same layout line and array line pair; each
                // line then goes through the abstract per-line InsertDetail.
                var lines = _layouter.LayoutLines(GetLayoutLine(), GetArrayLine()).ToList();
                insertionds.AddRange(InsertDetail(lines));
            }

            return insertionds;
        }

        /// <summary>
        /// Uses the rule's X-axis location as the fallback search location for points that carry
        /// none.
        /// </summary>
        public IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions)
        {
            return InsertDetail(detailInsertions, _currentRule.XAxis.Location);
        }
        /// <summary>
        /// This is an iterator, so nothing is searched or placed until the result is enumerated; it
        /// reads _currentRule and _familySymbol at that time, not at the call.
        /// </summary>
        public virtual IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions, Location searchingDirection)
        {
            // List for keeping part connections
            Dictionary<XYZ, HostInsertInfo> colectionInsertions = new Dictionary<XYZ, HostInsertInfo>(_pointEqualityComparer);
            List<PointDetailInsertion> insertions = [];

            // Split rules cut the host MEPCurve at the layout points and insert fittings between
            // the pieces, instead of searching faces; the host must be an ElementHost whose
            // instance is an MEPCurve.
            if (_currentRule.IsSplitRule)
            {
                //If we want to use split rule. We need only points for split and leginth and width element instances. So we do don’t depend on elementHost.FaceSearchingDirection.
                var splitter = new MepSplitter(_doc, _familySymbol);
                var detailInstance = splitter.SplitAndInsertUnionFittingsBetween(
                    (_elementHostBase as ElementHost).Element.Instance as MEPCurve,
                    detailInsertions.Select(x => x.LayoutLocation).ToList());

                foreach (FamilyInstance connectorElements in detailInstance)
                {
                    var detailPoint = new PointDetailInsertion(connectorElements.GetLocationPointPoint(), _currentRule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists);
                    // Each fitting is recorded at its own location point; a fixed unit-length Z
                    // line at the origin is passed as the face-searching line.
                    detailPoint.SetInsertedDetail(
                        connectorElements,
                        _elementHostBase as ElementHost, _currentRule, 
                        connectorElements.GetLocationPointPoint(),
                        faceSearchingLine: LineUtils.NewLineBound(XYZ.Zero, XYZ.Zero + XYZ.BasisZ * 1));

                    if (detailPoint != null)
                    {
                        insertions.Add(detailPoint);
                    }
                }

                foreach (var detailIns in insertions)
                {
                    yield return detailIns;
                }
            }
            else
            {
                // Phase one: for each layout point, find a face and location per search direction,
                // and bucket the results by direction in colectionInsertions.
                foreach (PointDetailInsertion detailInsertion in detailInsertions)
                {
                    // ReverseBeam forces project-based top handling for every point; otherwise the
                    // point's own TopByProject flag decides.
                    bool topByProject = _currentRule.DetailSettings.ReverseBeam || detailInsertion.TopByProject;

                    // Get faceSearchingDirection from PointDetailInsertion OR ElementHost
                    IEnumerable<XYZ> faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(
                        detailInsertion.SearchingDirection ?? searchingDirection,
                        topByProject)
                        .ToList();

                    // Fix for searching direction by connection direction for special cases
                    if(detailInsertion.ConnectedElementDirectionFromConnection != null 
                        && _elementHostBase is StructuralFramingHost
                        && (_currentRule.IsSideRule() || _currentRule.IsHeightRule()))
                    {
                        // A point's own SearchingDirection replaces the rule-based directions
                        // before they are reoriented.
                        if(detailInsertion.SearchingDirection.HasValue)
                        {
                            faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(detailInsertion.SearchingDirection.Value, _currentRule).ToList();
                        }

                        // Each direction is swapped for the connected element's direction, or for
                        // its negation, depending on which side the direction points to. The count
                        // is kept, and duplicate results merge into one bucket through the point
                        // comparer.
                        List<XYZ> list = new List<XYZ>();
                        foreach (var dir in faceSearchingDirections)
                        {
                            if (dir.IsVectorPointingToSide(
                                detailInsertion.ConnectedElementDirectionFromConnection))
                            {
                                list.Add(detailInsertion.ConnectedElementDirectionFromConnection);
                            }
                            else
                            {
                                list.Add(detailInsertion.ConnectedElementDirectionFromConnection.Negate());
                            }
                        }

                        faceSearchingDirections = list;
                    }
                    // Special case for CCC for detail in kopf and specific point
                    else if (detailInsertion.DefaultSearchingDirection != null)
                    {
                        // A zero default direction yields no directions, so that point is skipped
                        // without any placement.
                        faceSearchingDirections = detailInsertion.DefaultSearchingDirection.IsAlmostEqualTo(XYZ.Zero)
                            ? Enumerable.Empty<XYZ>()
                            : (IEnumerable<XYZ>)new XYZ[] { detailInsertion.DefaultSearchingDirection };
                    }
                    else if (detailInsertion.DefaultSearchingDirections != null)
                    {
                        // Only the direction part of each tuple is used; GetFaceSearchingLine
                        // later builds the matching line per direction.
                        faceSearchingDirections = detailInsertion.DefaultSearchingDirections.Select(x => x.Item1);
                    }
                    else if (detailInsertion.SearchingDirection != null)
                    {
                        // A point that has only a SearchingDirection uses rule-based directions
                        // for that location instead of the host defaults.
                        faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(((Location)detailInsertion.SearchingDirection), _currentRule).ToList();
                    }

                    // Logic for finding inserton point
                    foreach (var faceSearchingDirection in faceSearchingDirections)
                    {
                        // topByProject overrides the side validator, so ReverseBeam points are
                        // searched on every direction.
                        if (detailInsertion.PlaceOnHostSideValidator == null || detailInsertion.PlaceOnHostSideValidator.IsAllowedToPlaceOnHostSide(faceSearchingDirection) || topByProject)
                        {
                            InsertInfo insertInfo = FindInsertPosition(detailInsertion, faceSearchingDirection, topByProject);
                            if (insertInfo != null)
                            {
                                // The dictionary uses _pointEqualityComparer, so near-equal
                                // direction vectors share one HostInsertInfo and are validated
                                // together.
                                if (!colectionInsertions.ContainsKey(faceSearchingDirection))
                                {
                                    colectionInsertions.Add(faceSearchingDirection, new HostInsertInfo(_elementHostBase, _currentRule, faceSearchingDirection));
                                }
                                colectionInsertions[faceSearchingDirection].InsertInfos.Add(insertInfo);
                            }
                        }
                    }
                }

                // Phase two: the validator filters each direction group as a whole, and only the
                // surviving InsertInfos are placed.
                foreach (var hostInsert in colectionInsertions.Values)
                {
                    var insertInfos = PointInsertionValidator.GetValidInsertions(
                        hostInsert.Host,
                        hostInsert.Rule,
                        hostInsert.FaceSearchingDirection,
                        hostInsert.InsertInfos);
                    foreach (var insertInfo in insertInfos)
                    {
                        PointDetailInsertion insertion = InsertPointDetail(insertInfo, _familySymbol);
                        if (insertion != null)
                        {
                            insertions.Add(insertion);
                        }
                    }
                }

                // Placement failures were already dropped as nulls; AfterInsertDetails only adds
                // element connections.
                var detInsertions = AfterInsertDetails(insertions);
                foreach (var detIns in detInsertions)
                {
                    yield return detIns;
                }
            }
        }

        /// <summary>
        /// Also lazy: each insertion is connected only when the caller enumerates, using the host
        /// found at its placed location.
        /// </summary>
        protected IEnumerable<PointDetailInsertion> AfterInsertDetails(List<PointDetailInsertion> insertions)
        {
            foreach (var insert in insertions)
            {
                var insertedHost = GetElementHost(insert.InsertLocation);
                try
                {
                    // The last flag is true only for GeometryCutJoinType.ByDetailgeometry; any
                    // exception while connecting is swallowed, so the insertion is still yielded.
                    insert.ConnectToElements(insertedHost, _currentRule.ConnTypeSettings, _currentRule.DetailSettings.GeometryCutJoinType == GeometryCutJoinType.ByDetailgeometry, _currentRule);
                }
                catch 
                {
                }

                yield return insert;
            }
        }

        /// <summary>
        /// Inserts Details in bunch of lines produced by <see cref="IDetailsLayouter.LayoutLines(Line))"/>
        /// </summary>
        public IEnumerable<LineDetailInsertion> InsertDetail(IEnumerable<Line> lines)
        {
            // The search directions come once from the rule's X-axis location and are shared by
            // all lines; each line may produce several LineDetailInsertions.
            List<LineDetailInsertion> insertions = new List<LineDetailInsertion>();
       
            IEnumerable<XYZ> faceSearchingDirections = _elementHostBase.GetFaceSearchingDirections(_currentRule.XAxis.Location, _currentRule);        
            foreach (var line in lines)
            {
                insertions.AddRange(InsertDetail(line, _familySymbol, faceSearchingDirections));
            }

            return insertions;
        }
        /// <summary>
        /// Set Rule and all right parameters from it
        /// </summary>
        public void SetRule(SDRule rule)
        {
            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule), "rule cannot be null");
            }

            // The rule is stored before the symbol lookup, since the lookup reads FamilySymbolId
            // from _currentRule.
            _currentRule = rule;
            // A missing or non-symbol element (a fabrication part type) gives null here, and there
            // is nothing to activate.
            _familySymbol =
                _doc.GetElement(_currentRule.DetailSettings.FamilySymbolId) as FamilySymbol;
            _familySymbol.ActivateSymbolIfNeeded();
        }

        /// <summary>
        /// Picks the curve along which details are laid out: side and height rules use the length
        /// curve, and end and vertical-side rules use the height curve.
        /// </summary>
        public Line GetLayoutLine()
        {
            if (_currentRule.IsSidePointRule()
                || _currentRule.IsHeightPointRule()
                || _currentRule.IsHorizontalSideLineRule()
                || _currentRule.IsHeightLineRule())
            {
                return _elementHostBase.LengthCurve;
            }
            else if (_currentRule.IsEndPointRule()
                || _currentRule.IsVerticalSideLineRule()
                || _currentRule.IsEndLineRule())
            {
                return _elementHostBase.HeightCurve;
            }

            // Rules of other kinds get null, and null is passed on to the layouter.
            return null;
        }

        /// <summary>
        /// Picks the curve across which details are arrayed, paired with GetLayoutLine. For
        /// example, a side point rule lays out along the length curve and arrays along the height
        /// curve.
        /// </summary>
        public Line GetArrayLine()
        {
            // With ReverseBeam, the array line is the defining line parallel to the project
            // direction for that rule kind, in either sense; if there is none, the switch below is
            // used.
            if (_currentRule.DetailSettings.ReverseBeam)
            {
                XYZ projectDirection = null;
                if (_currentRule.IsSidePointRule()
                || _currentRule.IsHorizontalSideLineRule())
                {
                    projectDirection = _elementHostBase.GetDirectionByProject(Location.BeamSideY);
                }
                if (_currentRule.IsEndPointRule()
                || _currentRule.IsHeightPointRule()
                || _currentRule.IsHeightLineRule()
                || _currentRule.IsEndLineRule())
                {
                    projectDirection = _elementHostBase.GetDirectionByProject(Location.BeamHeightZ);
                }
                if (_currentRule.IsVerticalSideLineRule())
                {
                    projectDirection = _elementHostBase.GetDirectionByProject(Location.BeamLengthX);
                }

                if (projectDirection != null)
                {
                    // IsVectorsEqualAnySide also matches opposite vectors, so a defining line that
                    // runs against projectDirection still qualifies.
                    Line definingLine = _elementHostBase.GetDefiningLines()?.FirstOrDefault(x => x.Direction.IsVectorsEqualAnySide(projectDirection));
                    if (definingLine != null)
                    {
                        return definingLine;
                    }
                }
            }

            // These are the default pairings. An end or height rule arrays along the width curve,
            // and a vertical side line rule arrays along the length curve.
            if (_currentRule.IsSidePointRule()
                || _currentRule.IsHorizontalSideLineRule())
            {
                return _elementHostBase.HeightCurve;
            }
            else if (_currentRule.IsEndPointRule()
                || _currentRule.IsHeightPointRule()
                || _currentRule.IsHeightLineRule()
                || _currentRule.IsEndLineRule())
            {
                return _elementHostBase.WidthCurve;
            }
            else if (_currentRule.IsVerticalSideLineRule())
            {
                return _elementHostBase.LengthCurve;
            }
            // Null for rule kinds that none of the checks above match.
            return null;
        }


        #region PointValidators
        /// <summary>
        /// Validator applied to each direction group before placement; assigning null throws, so
        /// the group filtering always has a validator.
        /// </summary>
        public IInsertionValidator PointInsertionValidator
        {
            get { return _pointInsertionValidator; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(PointInsertionValidator));
                }

                _pointInsertionValidator = value;
            }
        }
        #endregion

        #region AditionalInserterMethods
        /// <summary>
        /// Try to find right place for inserting detail from point based insertion data
        /// </summary>
        protected InsertInfo FindInsertPosition(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection, bool topByProject)
        {
            // Filled by GetFarestFace with the point on the found face, and later handed to
            // InsertInfo as the placement location.
            XYZ insertionLocation;
            Line faceSearchingLine = GetFaceSearchingLine(detailInsertion, faceSearchingDirection);

            if (faceSearchingLine == null)
            {
                return null;
            }

            // The farthest face hit along the line is used. A null line or a null face gives null,
            // and the point is then skipped for this direction.
            FaceAndTransfom insertFace = _elementHostBase.GetFarestFace(faceSearchingLine, out insertionLocation);

            if (insertFace == null)
            {
                return null;
            }
            Line faceSearchingLineSecond = faceSearchingLine;
            // With ReverseBeam, the stored searching line is rebuilt from the found location along
            // the normal of the side plane. That plane is found from the half of the original line
            // from its center to its end.
            if (_currentRule.DetailSettings.ReverseBeam)
            {
                var plane = _elementHostBase.GetSidePlane(Line.CreateBound(faceSearchingLine.GetCenter(), faceSearchingLine.GetEndPoint(1)));
                faceSearchingLineSecond = _elementHostBase.GetFaceSearchingLine(insertionLocation, plane.Normal); //new face searhcing line with new direction
            }
            // The delegate repeats the face search along the original line, so InsertInfo can redo
            // the search later without this method.
            return new InsertInfo(
                detailInsertion,
                insertFace,
                insertionLocation,       
                faceSearchingLineSecond,            
                _elementHostBase.GetSingleLocationFormDoubleLocationAndSearchingDirection(faceSearchingDirection, topByProject, detailInsertion.SearchingDirection),
                () => _elementHostBase.GetFarestFace(faceSearchingLine, out insertionLocation));
        }
        /// <summary>
        /// The same precedence as in the direction selection applies: a single default direction,
        /// then a list of default directions, and then the host search from the layout location.
        /// </summary>
        private Line GetFaceSearchingLine(PointDetailInsertion detailInsertion, XYZ faceSearchingDirection)
        {
            //Logic for default searching direction
            // Example: CCC for Vertical LTR
            Line faceSearchingLine;
            if (detailInsertion.DefaultSearchingDirection != null)
            {
                faceSearchingLine = detailInsertion.GetDefaultFaceSearchingLine();
            }
            else if (detailInsertion.DefaultSearchingDirections != null)
            {
                faceSearchingLine = detailInsertion.GetDefaultFaceSearchingLine(faceSearchingDirection);
            }
            else
            {
                faceSearchingLine = _elementHostBase.GetFaceSearchingLine(detailInsertion.LayoutLocation, faceSearchingDirection);
            }

            return faceSearchingLine;
        }
    
        /// <summary>
        /// Places one validated InsertInfo. It returns null when placement fails or is skipped
        /// because a detail already exists at the point.
        /// </summary>
        protected PointDetailInsertion InsertPointDetail(InsertInfo insertInfo, FamilySymbol familySymbol)
        {
            var insertedHost = GetElementHost(insertInfo.InsertLocation);

            FamilyInstance familyInstance = null;
            // The reference direction comes from the host found at the insert location, not from
            // _elementHostBase, because subclasses may return a different host per point.
            var faceRefeDir = insertedHost.GetReferenceDirection(
                insertInfo.FaceSearchingLine.Direction,
                _currentRule.XAxis.Location,
                insertInfo.Insertion.PlaceOnHostSideValidator,
                _currentRule.DetailSettings.ReverseBeam);

            // ReverseBeam flips the reference direction by 180 degrees before placement.
            if (_currentRule.DetailSettings.ReverseBeam) // Need for Top rotateing
            {
                faceRefeDir = -faceRefeDir;
            }

            // For special case with splitting
            if (!insertInfo.Insertion.DoNotPlaceDetailInPointIfAnotherDetailExists
                || !CheckIfModelAlreadyHasPointBasedDetailsInPoint(insertInfo.InsertLocation, _doc))
            {
                // The existence check is done only for insertions flagged
                // DoNotPlaceDetailInPointIfAnotherDetailExists; if it finds a detail,
                // familyInstance stays null and the method returns null.
                try
                {
                    // For a host in a linked model, the face reference is first turned into a link
                    // reference through the RevitLinkInstance.
                    if (insertedHost.Element.LinkedInstance is not null)
                    {
                        var linkRef = insertInfo.InsertFace.Face.Reference.CreateLinkReference(insertedHost.Element.LinkedInstance.RevitLinkInstance);
                        familyInstance = DebugingHelper.CurrentDocument.Create.NewFamilyInstance(linkRef, insertInfo.InsertLocation, faceRefeDir, familySymbol);
                    }
                    else
                    {
                        familyInstance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face, insertInfo.InsertLocation, faceRefeDir, familySymbol);
                    }
                }
                catch
                {
                    // After a failed placement, the face is refreshed and placement is retried
                    // once in _doc; a second failure, or a failed refresh, drops the insertion.
                    if (insertInfo.RefreshFace())
                    {
                        try
                        {
                            familyInstance = _doc.Create.NewFamilyInstance(insertInfo.InsertFace?.Face, insertInfo.InsertLocation, faceRefeDir, familySymbol);
                        }
                        catch
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            PointDetailInsertion info = null;
            if (familyInstance != null)
            {
                // Flip and rotate corrections run on every placed instance, before the
                // reference-direction check.
                var flipper = new AdditionalFliperOnLTAndButtAndOtherConnections();
                flipper.FlipRotateIfNeeded(_currentRule, familyInstance, insertInfo, insertedHost);

                // The document is regenerated so that HandOrientation and FacingOrientation
                // reflect the flips before the angle is measured.
                if (insertInfo.InsertDetailReferenceDirectionIsBuged())
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var detailPlaneNormal = insertInfo.FaceSearchingLine.Direction;
                    if(insertInfo.UseDetailPlaneForRotate())
                    {
                        // The cross product of the hand and facing orientations gives the
                        // instance's own Z, which is used instead of the searching line direction.
                        detailPlaneNormal = familyInstance.HandOrientation.CrossProduct(familyInstance.FacingOrientation); // Z direction
                    }

                    // The angle is measured from the instance's hand orientation to the intended
                    // reference direction about the chosen normal; if it is not 0 or 360 degrees,
                    // the instance is turned by that angle about an axis through its location
                    // point.
                    var angle = familyInstance.HandOrientation.AngleOnPlaneTo(
                         faceRefeDir,
                        detailPlaneNormal);

                    if (!angle.Is0Or360Angle())
                    {
                        var axisLine = LineUtils.NewLineUnbound(
                            familyInstance.GetLocationPointPoint(),
                            detailPlaneNormal);
                        TransformationUtils.RotateElement(familyInstance, axisLine, angle, true);
                    }
                }

                // SetInsertedDetail is called on the GetCopy result, not on insertInfo.Insertion.
                // The location flag from the search direction is passed through.
                info = insertInfo.Insertion.GetCopy() as PointDetailInsertion;
                info.SetInsertedDetail(
                    familyInstance,
                    insertedHost,
                    _currentRule,
                    insertInfo.InsertLocation,
                    insertInfo.InsertFace?.Face,
                    insertInfo.FaceSearchingLine,
                    locationDeterminedFromSearchDirection: insertInfo.LocationDeterminedFromSearchDirection);
            }

            return info;
        }

        /// <summary>
        /// Reports whether any element of the feet or facilities categories has a location point
        /// within 0.0001 of the location.
        /// </summary>
        protected bool CheckIfModelAlreadyHasPointBasedDetailsInPoint(XYZ location, Document doc)
        {
            // Half of the short-curve tolerance plus 1e-6, so the box is a cube centered on the
            // point with side tolerance plus 1e-6. For example, a tolerance of 0.01 gives eps
            // 0.0050005.
            var eps = doc.Application.ShortCurveTolerance + 0.000001;
            eps /= 2;
            var boxFilter = new BoundingBoxIntersectsFilter(new Outline(location + new XYZ(-eps, -eps, -eps), location + new XYZ(eps, eps, eps)));
            var collectedElements = new FilteredElementCollector(doc)
                .WherePasses(new ElementMulticategoryFilter(SelectCategory.FeetOrFacilities.ToBuiltinCategories()))
                .WherePasses(boxFilter);

            // The box filter only narrows the candidates; a match still needs the location points
            // to agree within 0.0001.
            return collectedElements
                .Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(location, x.GetLocationPointPoint(), 0.0001));

        }

        /// <summary>
        /// Places a line-based instance on the face along insertionLocation; any creation exception
        /// results in null.
        /// </summary>
        protected LineDetailInsertion InsertLineDetail(FamilySymbol familySymbol, FaceAndTransfom insertFace, Line insertionLine, Line faceSearchingLine)
        {
            FamilyInstance familyInstance = null;
            try
            {
                familyInstance = _doc.Create.NewFamilyInstance(insertFace?.Face, insertionLine, familySymbol);
            }
            catch
            {
                // ignored
            }

            if (familyInstance != null)
            {
                // The document is regenerated before the host lookup and before the data is
                // recorded, so the new instance's geometry is current.
                DocumentRefreshUtils.RegenerateDocument(_doc);
                // The host is taken at the start point of the insertion line.
                var insertedHost = GetElementHost(insertionLine.GetEndPoint(0));
                var info = new LineDetailInsertion(insertionLine);
                info.SetInsertedDetail(
                    familyInstance,
                    insertedHost,
                    _currentRule,
                    insertionLine,
                    insertFace?.Face,
                    faceSearchingLine
                    );

                return info;
            }

            return null;
        }
        #endregion
    }
}
