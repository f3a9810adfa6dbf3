/*
 * Collects dimension references as points projected onto one line that runs along OrderDirection.
 * Each reference is keyed by its projected point, so references at the same position along that
 * line count once. The first Add fixes that line through its point. Each later Add projects its
 * point, records repeats by element id in DuplicateReferences, and otherwise stores the reference
 * and widens FirstMeasure or LastMeasure when the point lies beyond them. The measure line starts
 * on the same line and can be moved, while projections keep using the original line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.Extensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// An instance is built with its order direction and measurement direction, and holds no
    /// segment until the first Add.
    /// </summary>
    public class Measurement : MeasurementBase
    {
        /// <summary>
        /// Keys are points already projected onto _orderLine and compared with
        /// PointEqualityComparer, so lookups must use projected points.
        /// </summary>
        private Dictionary<XYZ, Reference> _measureSegments;
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        /// <summary>
        /// Unbound line through the first added point along OrderDirection; every later point is
        /// projected onto it, and moving the measurement never changes it.
        /// </summary>
        private Line _orderLine;
        /// <summary>
        /// Starts on the same line as _orderLine; MoveTo and Move replace it, so it carries the
        /// placement of the dimension.
        /// </summary>
        private Line _measureLine;

        public GabaritOfMeasuredObject Gabarit { get; set; }
        public XYZ OrderDirection { get; private set; }
        public Dictionary<XYZ, Reference> MeasureSegments
        {
            get { return _measureSegments; } 
        }
        /// <summary>
        /// Returns the stored references in dictionary enumeration order; the code does not sort
        /// them along OrderDirection.
        /// </summary>
        public IEnumerable<Reference> MeasureReferencecalDisret
        {
            get
            {
                return _measureSegments.Values;
            }
        }
        /// <summary>
        /// Projected point lying furthest against OrderDirection; null until the first Add.
        /// </summary>
        public XYZ FirstMeasure { get; private set; }
        /// <summary>
        /// Projected point lying furthest along OrderDirection; equals FirstMeasure while only one
        /// point is stored.
        /// </summary>
        public XYZ LastMeasure { get; private set; }
        /// <summary>
        /// The point as it was passed to Add before projection, updated together with FirstMeasure.
        /// </summary>
        public XYZ FirstMeasureNonProjected { get; private set; }
        public XYZ LastMeasureNonProjected { get; set; }
        public override Line MeasureLine { get => _measureLine; set => _measureLine = value; }
        public int TotalSegements { get { return _measureSegments.Count; } }
        /// <summary>
        /// Distance between the two ends, for example 5 when FirstMeasure is at x = 0 and
        /// LastMeasure at x = 5; 0 before any point is added.
        /// </summary>
        public double MeasureLength
        {
            get
            {
                if (FirstMeasure == null ||
                    LastMeasure == null)
                {
                    return 0;
                }

                return (FirstMeasure - LastMeasure).GetLength();
            }
        }

        public XYZ Center
        {
            get { return (FirstMeasure + LastMeasure) / 2; }
        }
        public MeasurementState MeasurementState { get; set; }
        /// <summary>
        /// Looks the point up directly without projecting it, so callers pass a stored projected
        /// point; an absent key throws KeyNotFoundException.
        /// </summary>
        public Reference this[XYZ point]
        {
            get { return _measureSegments[point]; }
        }
        public MeasurementSettingsFromDimensionConfig MeasurementSettingsFromDimensionConfig { get; set; } = new MeasurementSettingsFromDimensionConfig();


        public DimensionType DimensionType { get; set; }
        public FamilySymbol TagType { get; set; }
        public TextNoteText TextNoteText { get; set; }
        public bool CreateTextNotes { get; set; }
        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }
        public MainTextNoteSettings MainTextNoteSettings { get; set; }
        public long RuleCategory { get; set; }
        public int RuleGroupId { get; set; }
        public PositionType SimplifiedDimensionPositionOnSide { get; set; }
        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }
        public MeasurementBoundingInfoPair Mbi { get; set; }

        public SameNearestElementMoveToSidesManager MoveToSideManager { get; set; }
        public bool AppliesToGroupedElement { get; set; }

        public Measurement(XYZ orderDirection, XYZ direction)
        {
            // Normalized because the end tests compare it with a normalized difference vector, and
            // an unnormalized direction would not match.
            OrderDirection = orderDirection.Normalize();
            Direction = direction;
            Initialize();
        }
        private void Initialize()
        {
            // Calls References.Clear on the array that the base constructor created before this
            // runs.
            MeasurementState = MeasurementState.Standard; 
            _measureSegments = new Dictionary<XYZ, Reference>(new PointEqualityComparer());
            References.Clear();
        }
        public override void MoveTo(XYZ point)
        {
            // Before the first Add, _measureLine is still null, so there is nothing to move.
            if (_measureSegments.Count == 0)
            {
                return;
            }

            _measureLine = _measureLine.MoveTo(point);
        }
        public void Add(XYZ measureSegment , Reference reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference", "Reference cannot be null");
            }

            // The first point defines both lines, so they must exist before anything is projected.
            if (_measureSegments.Count == 0)
            {
                InitializeMeasurement(measureSegment);
            }

            var projectedPoint = GetPointProjected(measureSegment);

            // Points whose projections coincide count as one segment, even if they lie off the
            // line at different places.
            if (_measureSegments.ContainsKey(projectedPoint))
            {
                TriedToAddDuplicatePoint(reference);
                return;
            }
            else
            {
                // Only references that are not duplicates reach References, which keeps it in step
                // with _measureSegments.
                References.Append(reference);
            }

            // adding the new measurement to collection of measurements
            _measureSegments.Add(projectedPoint, reference);

            // updating map extents, first and last measurements locations
            if (FirstMeasure == null && LastMeasure == null)
            {
                FirstMeasure = projectedPoint;
                LastMeasure = projectedPoint;

                FirstMeasureNonProjected = measureSegment;
                LastMeasureNonProjected = measureSegment;
                return;
            }

            // Example with OrderDirection (1,0,0): after adding (0,0,0), both ends sit at the
            // origin. Adding (5,2,0) projects to (5,0,0), which lies along OrderDirection from
            // LastMeasure and becomes the new last. Adding (3,0,0) then matches neither test.
            // Adding (-2,1,0) projects to (-2,0,0) and becomes the new first.
            if (IsFirstMeasureSegement(projectedPoint))
            {
                FirstMeasure = projectedPoint;
                FirstMeasureNonProjected = measureSegment;
            }

            else if (IsLastMeasureSegment(projectedPoint))
            {
                LastMeasure = projectedPoint;
                LastMeasureNonProjected = measureSegment;
            }
        }
        public XYZ GetPointProjected(XYZ measureSegment)
        {
             return ProjectionUtils.GetPointProjected(_orderLine, measureSegment);
        }
        private void TriedToAddDuplicatePoint(Reference reference)
        {
            if (reference is null)
            {
                return;
            }

            // Keyed by the element id text, so only the first duplicate of each element is kept.
            var strid = reference.ElementId?.ToString();
            if (!DuplicateReferences.ContainsKey(strid))
            {
                DuplicateReferences.Add(strid, reference);
            }
        }
        public void Add(Measurement measurment)
        {
            // The other measurement's projected points are projected again onto this order line,
            // and they become this one's non-projected ends.
            AddRange(measurment._measureSegments);
        }
        public void AddRange(IDictionary<XYZ , Reference> segments)
        {
            foreach (var kvp in segments)
            {
                Add(kvp.Key , kvp.Value);
            }
        }
        public void AddRange(IEnumerable<Measurement> measurments)
        {
            foreach (var measurent in measurments)
            {
                Add(measurent);
            }
        }
        public bool IsSubSetOf(Measurement other)
        {
            // An equal count returns false, so only a strictly smaller measurement whose every
            // point projects onto a segment of other counts as a subset.
            if (TotalSegements >= other.TotalSegements)
            {
                return false;
            }

            return _measureSegments.Keys.All(p => other.ContainsSegment(p));
        }
        public bool IsBound(Measurement other)
        {
            // True only when this measurement has exactly two segments that cover both ends of
            // other; for example, points at x = 0 and x = 5 bound a measurement that runs from 0
            // to 5.
            if (TotalSegements != 2)
            {
                return false;
            }

            return ContainsSegment(other.FirstMeasure) &&
                   ContainsSegment(other.LastMeasure);

        }
        public void Clear()
        {
            // Initialize resets the segments, references and state; the ends are then dropped so
            // that the next Add starts a new order line.
            Initialize();
            FirstMeasure = null;
            LastMeasure = null;
            LastMeasureNonProjected = null;
            FirstMeasureNonProjected = null;
        }
        public void Move(XYZ offsetVector)
        {
            if (_measureSegments.Count == 0)
            {
                return;
            }

            // The offset is added to the current origin of the measure line, so repeated calls
            // accumulate.
            MoveTo(_measureLine.Origin + offsetVector);
        }
        public bool ContainsSegment(XYZ segment)
        {
            // The point is projected onto this order line first, so any point with the same
            // position along the line matches.
            return _measureSegments.ContainsKey(ProjectToMeasurement(segment));
        }
        private void InitializeMeasurement(XYZ measureSegement)
        {
            _orderLine = Line.CreateUnbound(measureSegement, OrderDirection);
            _measureLine = Line.CreateUnbound(measureSegement, OrderDirection);
        }
        private bool IsLastMeasureSegment(XYZ measureSegment)
        {
            // True when the point lies past LastMeasure along OrderDirection; a point between the
            // two ends fails both this test and the first-end test.
            return (measureSegment - LastMeasure).Normalize().IsAlmostEqualTo(OrderDirection);
        }
        private bool IsFirstMeasureSegement(XYZ measureSegment)
        {
            return (measureSegment - FirstMeasure).Normalize().IsAlmostEqualTo(-OrderDirection);
        }
        private XYZ ProjectToMeasurement(XYZ measureSegment)
        {
            return ProjectionUtils.GetPointProjected(_orderLine , measureSegment);
        }
        /// <summary>
        /// used in measuring after a pick. 
        /// user may pick in every framing member in the entire range of the framing member, 
        /// so we want to remove interim measuring segments, and leave only measuring segments 
        /// for the start and the end of the selected framing member. 
        /// Curve element like beams and framing, require that.
        /// </summary>
        public void RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd()
        {
            // Expects at least one point; with no points FirstMeasure is null and the dictionary
            // lookup throws. When First and Last coincide, the single point is kept once in
            // _measureSegments.
            this.References.Clear();

            // Both references are read before the dictionary is cleared; if FirstMeasure and
            // LastMeasure coincide, References receives the same reference twice.
            var firstPt = this._measureSegments[this.FirstMeasure];
            var lastPt = this._measureSegments[this.LastMeasure];
            this.References.Append(firstPt);
            this.References.Append(lastPt);

            this.DuplicateReferences.Clear();

            this._measureSegments.Clear();
            this._measureSegments.Add(this.FirstMeasure, firstPt);
            // Uses indexer assignment instead of Add, so that coinciding ends do not throw on a
            // duplicate key.
            this._measureSegments[this.LastMeasure] = lastPt;

        }
    }
}
