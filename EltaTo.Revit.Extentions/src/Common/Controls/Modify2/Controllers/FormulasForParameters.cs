namespace EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// The formulas stored for a set of selected parameters.
    /// </summary>
    public class FormulasForParameters
    {
        /// <summary>
        /// Recalculate the parameters by their formulas whenever the data is loaded.
        /// </summary>
        public bool automaticRecalculateOnLoad;
    }
}
