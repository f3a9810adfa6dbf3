using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    /// <summary>
    /// How elements that lie diagonally in the view are measured.
    /// </summary>
    public static class DiagonalElementMeasurementStrategy
    {
        /// <summary>
        /// Which diagonal elements are measured at all; a tool sets it for its own elements. By
        /// default every one is.
        /// </summary>
        public static Func<Element, bool> AllowDiagonalElementsFilter { get; set; } = element => true;
    }
}
