using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models
{
    /// <summary>
    /// Working state for placing one girder. Position picks which of the four distance values
    /// applies.
    /// </summary>
    public class GirderInsertionData
    {
        /// <summary>
        /// market symbol
        /// </summary>
        public ElementType GirderSymbol { get; set; }

        /// <summary>
        /// girder placed instance (to subsequent id's replace
        /// </summary>
        public Element GirderInstance { get; set; }

        /// <summary>
        /// outer and inner side beams to girder
        /// </summary>
        public GirderSideBeams SideBeams { get; set; }

        /// <summary>
        /// plane datum
        /// </summary>
        public PlaneDatum Datum { get; set; }

        /// <summary>
        /// position mode
        /// </summary>
        public PositionBy Position { get; set; }

        /// <summary>
        /// boundaries of ridge (except girder can be longer than ridge, where boundary is not)
        /// </summary>
        public RidgeBoundary RidgeBoundary { get; set; }

        /// <summary>
        /// top ridge - position
        /// </summary>
        public double VerticalDistanceFromTopRidge { get; set; }

        /// <summary>
        /// planed position of girder on ridge centerline
        /// </summary>
        public double HorizontalDistanceFromTopRidge { get; set; }

        /// <summary>
        /// at level
        /// </summary>
        public double VerticalDistanceFromLevel { get; set; }

        /// <summary>
        /// at some of the boundary element
        /// </summary>
        public double HorizontalDistanceFromElement { get; set; }

        /// <summary>
        /// level used as reference point
        /// </summary>
        public Level ReferenceLevel { get; set; }

        /// <summary>
        /// grid or some beam used as reference point
        /// </summary>
        public Element ReferenceElement { get; set; }

        /// <summary>
        /// linear girder LC
        /// </summary>
        public Curve LC { get; set; }

        /// <summary>
        /// configuration for t & v's
        /// </summary>
        public RafterInsertionConfig Config { get; set; }

        /// <summary>
        /// reference to id beam upon multiple choice available
        /// </summary>
        public Element Roof { get; set; }
    }
}
