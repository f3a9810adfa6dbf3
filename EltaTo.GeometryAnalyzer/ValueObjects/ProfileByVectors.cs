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
    }
}
