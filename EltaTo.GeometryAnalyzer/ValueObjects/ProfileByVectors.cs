using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile described by its direction vectors and its closed contour.
    /// </summary>
    public class ProfileByVectors
    {
        /// <summary>
        /// The closed loop of curves outlining the profile.
        /// </summary>
        public List<Curve> ContourLoop { get; set; } = new List<Curve>();

        /// <summary>
        /// The profile's directions: Top runs from its bottom to its top, Right from its left to
        /// its right, N is its normal.
        /// </summary>
        public PositionVectors PV { get; set; }

        /// <summary>
        /// The line across the profile from its bottom edge to its top edge.
        /// </summary>
        public Curve BottomToTopLine { get; set; }

        /// <summary>
        /// The line across the profile from its left edge to its right edge.
        /// </summary>
        public Curve LeftToRightLine { get; set; }
    }
}
