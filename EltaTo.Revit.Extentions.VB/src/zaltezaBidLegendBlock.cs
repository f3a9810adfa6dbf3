using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// A quantity table written into a legend view: the legend view it belongs to.
    /// </summary>
    public class zaltezaBidLegendBlock
    {
        public ElementId ViewId;

        /// <summary>
        /// True when the view is another legend than the one the block was written into, so the
        /// block's table cannot be updated there.
        /// </summary>
        public bool CheckDuplicateView(View view)
        {
            return ViewId != null && view != null && view.Id != ViewId;
        }
    }
}
