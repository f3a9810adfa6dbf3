namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    using DB = Autodesk.Revit.DB;

    /// <summary>
    /// Container class for element parameters to sort
    /// </summary>
    public class ElementData
    {
        /// <summary>
        /// Gets or sets element
        /// </summary>
        public DB.Element Element { get; set; } = null;

        /// <summary>
        /// Gets or sets numeric sort mark
        /// </summary>
        public string SMmark { get; set; } = null;

        /// <summary>
        /// Gets or sets ordering mark (for Ordering Mark parameter)
        /// </summary>
        public string OrderingMark { get; set; } = null;

        /// <summary>
        /// Gets or sets layout parameter
        /// </summary>
        public string OrderByCurves { get; set; } = null;

        /// <summary>
        /// Gets or sets unique identifier
        /// </summary>
        public string ElementUID { get; set; } = null;

        /// <summary>
        /// Gets or sets element position on a curve (LP) - intersection point with a model line
        /// </summary>
        public DB.XYZ LP { get; set; } = null;

        /// <summary>
        /// Gets or sets intersection point of LP with the tolerance cylinder
        /// </summary>
        public DB.XYZ LPOnC { get; set; } = null;
    }
}
