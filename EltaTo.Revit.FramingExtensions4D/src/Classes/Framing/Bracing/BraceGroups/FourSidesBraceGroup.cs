/*
 * Describes the beams that bound a bracing group. A two-sided boundary stores each side beam as a
 * copied location line plus its unique ID, finds the beam again in a document by that ID, and can
 * rebuild its lines from the current beams. The four-sided variant adds a nested bottom and top
 * pair. After refreshing all four, it trims the two side lines so they end at planes through the
 * bottom and top lines.
 */
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Geometry;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Extends the two-sided boundary with a bottom and top pair, so a group is enclosed on four
    /// sides.
    /// </summary>
    public class FourSidesBraceGroupBoundary : BraceGroupBoundary
    {
        public BraceGroupBoundary TopBottomBoundary { get; set; }

        public FourSidesBraceGroupBoundary()
        {
            
        }
        
        /// <summary>
        /// The side beams go to the base pair and the bottom and top beams go to TopBottomBoundary,
        /// with bottom as Boundary1 and top as Boundary2. The trimming relies on that order.
        /// </summary>
        public FourSidesBraceGroupBoundary(FamilyInstance side1, FamilyInstance side2, FamilyInstance bottom, FamilyInstance top) : base(side1, side2)
        {
            TopBottomBoundary = new BraceGroupBoundary(bottom, top);
        }

        public FourSidesBraceGroupBoundary(LineBeamAndSegmentUID side1, LineBeamAndSegmentUID side2,
            LineBeamAndSegmentUID bottomSide,LineBeamAndSegmentUID topSide) : base(side1, side2)
        {
            TopBottomBoundary = new BraceGroupBoundary(bottomSide, topSide);
        }

        /// <summary>
        /// Order matters here. The base Refresh resets the side lines to the full beam location
        /// lines, the bottom and top pair is refreshed next, and only then are the sides cut back
        /// between the fresh bottom and top lines.
        /// </summary>
        public override void Refresh(Document doc, FrameVectorBase fv)
        {
            base.Refresh(doc, fv);
            TopBottomBoundary?.Refresh(doc, fv);
            TrimSideBoundariesToTopBottom(fv);
        }

        
        /// <summary>
        /// Builds a vector from the midpoint of the bottom line to the midpoint of the top line. It
        /// crosses each of those two lines' directions with the frame normal and orients the
        /// results with PickVector against that vector, negated for the top line. Any exception is
        /// caught and ignored, which leaves the side lines as far as they were trimmed.
        /// </summary>
        public void TrimSideBoundariesToTopBottom(FrameVectorBase fv)
        {
            try
            {
                var vector = VectorUtils.GetVector((TopBottomBoundary?.Boundary1?.SegmentLine).GetMiddlePointOfCurve(), (TopBottomBoundary?.Boundary2?.SegmentLine).GetMiddlePointOfCurve());
                var n = TopBottomBoundary?.Boundary1?.SegmentLine?.Direction?.CrossProduct(fv.Normal);
                var n1 = TopBottomBoundary?.Boundary2?.SegmentLine?.Direction?.CrossProduct(fv.Normal);
                n = n.PickVector(vector);
                n1 = n1.PickVector(vector.Negate());
                // Both side lines are cut first by the plane through the bottom line's origin,
                // then by the plane through the top line's origin.
                this.Boundary1.SegmentLine= LineUtils.TrimLineToPlane(this.Boundary1.SegmentLine, Plane.CreateByNormalAndOrigin(n, TopBottomBoundary?.Boundary1?.SegmentLine.Origin), true);
                this.Boundary2.SegmentLine = LineUtils.TrimLineToPlane(this.Boundary2.SegmentLine, Plane.CreateByNormalAndOrigin(n, TopBottomBoundary?.Boundary1?.SegmentLine.Origin), true);
                this.Boundary1.SegmentLine = LineUtils.TrimLineToPlane(this.Boundary1.SegmentLine, Plane.CreateByNormalAndOrigin(n1, TopBottomBoundary?.Boundary2?.SegmentLine.Origin), true);
                this.Boundary2.SegmentLine = LineUtils.TrimLineToPlane(this.Boundary2.SegmentLine, Plane.CreateByNormalAndOrigin(n1, TopBottomBoundary?.Boundary2?.SegmentLine.Origin), true);
            }
            catch 
            {
            }
        }
    }
    
    
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read a FourSidesBraceGroupBoundary wherever a
    /// BraceGroupBoundary is declared, such as BraceGroup.Boundary.
    /// </summary>
    [XmlInclude(typeof(FourSidesBraceGroupBoundary))]
    public class BraceGroupBoundary
    {
        public BraceGroupBoundary()
        {
        }
        
        public BraceGroupBoundary(FamilyInstance side1, FamilyInstance side2) : this(ToLineBeamAndSegment(side1), ToLineBeamAndSegment(side2))
        {
            
        }

        /// <summary>
        /// Wraps a beam as a copy of its location line plus its unique ID, with StudType.INVALID as
        /// the stud type.
        /// </summary>
        private static LineBeamAndSegmentUID ToLineBeamAndSegment(FamilyInstance side1)
        {
            return new
                LineBeamAndSegmentUID(side1.GetLocationCurveLineAsCopy(), side1?.UniqueId, side1, StudType.INVALID);
        }

        public BraceGroupBoundary(LineBeamAndSegmentUID side1, LineBeamAndSegmentUID side2)
        {
            Boundary1 = side1;
            Boundary2 = side2;
        }

        

        public LineBeamAndSegmentUID Boundary1 { get; set; }

        public LineBeamAndSegmentUID Boundary2 { get; set; }

        /// <summary>
        /// True only when doc and both stored boundaries are non-null and both beams are still
        /// found in doc by their stored IDs.
        /// </summary>
        internal bool IsBoundaryElementsPresent(Document doc)
        {
            if (doc != null && Boundary1 != null && Boundary2 != null)
            {
                var e1 = GetBoundaryElement1(doc);
                var e2 = GetBoundaryElement2(doc);
                return e1 != null && e2 != null;
            }
            return false;
        }

        /// <summary>
        /// Looks the beam up by its stored SegmentBeamUID. Returns null when doc or Boundary2 is
        /// null, or when the found element is not a FamilyInstance.
        /// </summary>
        public FamilyInstance GetBoundaryElement2(Document doc)
        {
            if (doc != null && Boundary2 != null)
            {
                return CollectorUtils.GetElement(doc, Boundary2.SegmentBeamUID) as FamilyInstance;
            }
            return null;
        }

        public FamilyInstance GetBoundaryElement1(Document doc)
        {
            if (doc != null && Boundary1 != null)
            {
                return CollectorUtils.GetElement(doc, Boundary1.SegmentBeamUID) as FamilyInstance;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds both boundaries from the current beams in doc, so the stored lines follow any
        /// moves of those beams.
        /// </summary>
        public virtual void Refresh(Document doc, FrameVectorBase fv)
        {
            Boundary1 = ToLineBeamAndSegment(GetBoundaryElement1(doc));
            Boundary2 = ToLineBeamAndSegment(GetBoundaryElement2(doc));
        }
    }
}
